// Stand-in for the maker's audio library (not its code): keeps and prints the BGM that plays; muted, it plays none.
using UnityEngine;

public class AudioManager
{
	public static readonly AudioManager Instance = new AudioManager();

	public bool MuteMode { get; set; }

	/// <summary>The track that plays, or null.</summary>
	public string playingBgm { get; private set; }

	public void PlayBgm(string name)
	{
		playingBgm = MuteMode ? null : name;
		Debug.Log("BGM: " + (playingBgm ?? "none (muted)"));
	}

	public void StopBgmImmediately()
	{
		playingBgm = null;
		Debug.Log("BGM: stopped");
	}
}
