using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using Xunit;

// The tests share the engine's scene, PlayerPrefs and singletons: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as the host joins it: its scenes, its typed taps, its screen; what the stand-ins
/// print is read from the output.</summary>
public abstract class GameTest
{
	protected const int FIRST = 0, PUSH = 1, DEFAULT = 2;
	protected readonly StringWriter output = new StringWriter();

	static GameTest()
	{
		Environment.SetEnvironmentVariable("LANG", "C");
		Host.AddScenes();
	}

	protected GameTest()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		PlayerPrefs.DeleteAll();
		Console.SetOut(output);
		// Nothing listens there: the server can't be reached.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
	}

	/// <summary>A launch of the scene, up to its first frame.</summary>
	protected static void Launch(int scene)
	{
		Engine.LoadScene(scene);
		Engine.Frame(0.02f);
	}

	/// <summary>A jellyfish that came the given days ago and was last seen then.</summary>
	protected static void Returning(double days)
	{
		PlayerPrefs.SetInt("firstBootFlag", 1);
		PlayerPrefs.SetInt("playerType", (int)PlayerType.Jellyfish);
		SaveDate("firstSaveDate", days);
		SaveDate("lastSaveDate", days);
	}

	protected static void SaveDate(string key, double daysAgo)
	{
		PlayerPrefs.SetString(key, DateTime.Now.AddDays(-daysAgo).ToBinary().ToString());
	}

	/// <summary>A typed line as the host takes it, then a frame.</summary>
	protected static void Tap(string line)
	{
		string answer = Host.Command(line);
		Assert.False(answer.StartsWith("no "), answer);
		Engine.Frame(0.02f);
	}

	protected static void Frames(float seconds)
	{
		for (float time = 0; time < seconds; time += 0.1f) {
			Engine.Frame(0.1f);
		}
	}

	protected static string Screen()
	{
		return Host.Command("look");
	}

	protected static string[] Buttons()
	{
		return Screen().Split('\n').Last().Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray();
	}

	/// <summary>Frames in real time until the condition holds, for an answer over the network.</summary>
	protected static void WaitFor(Func<bool> condition)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!condition() && clock.Elapsed.TotalSeconds < 10) {
			Thread.Sleep(10);
			Engine.Frame(0.02f);
		}
		Assert.True(condition());
	}
}
