// Stand-in for the maker's share library (not its code): prints what the phone's share sheet would get.
using UnityEngine;

namespace com.norriria.gameworks
{
	public class GameworksNativeShare
	{
		public static readonly GameworksNativeShare Instance = new GameworksNativeShare();

		public void Share(string title, string text, string url, string imagePath)
		{
			Debug.Log("Share: " + title + "\n" + text + "\n" + url + "\n" + imagePath);
		}
	}
}
