// Stand-in for the Unity engine (not Unity's code): values, time, randomness, logging and the application, with
// only the members that the game's scripts and the host call.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (float)Math.Sqrt((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y) + (b.z - a.z) * (b.z - a.z));
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float distance = Distance(current, target);
			if (distance <= maxDistanceDelta) {
				return target;
			}
			float t = maxDistanceDelta / distance;
			return new Vector3(current.x + (target.x - current.x) * t, current.y + (target.y - current.y) * t, current.z + (target.z - current.z) * t);
		}
	}

	/// <summary>
	/// Carries no value here, unlike Unity's Quaternion, which holds x, y, z and w.
	/// </summary>
	public struct Quaternion
	{
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public class SpriteRenderer : Behaviour
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max)
		{
			return Math.Min(Math.Max(value, min), max);
		}

		public static int Max(int a, int b)
		{
			return Math.Max(a, b);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static void InitState(int seed)
		{
			// A seed here starts a System.Random, so it gives other numbers than the same seed
			// does in Unity.
			random = new System.Random(seed);
		}

		/// <summary>An int from min to max, max excluded.</summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			// Writes to standard output, where the tests read it, rather than to Unity's log.
			Console.WriteLine(message);
		}
	}

	public enum SystemLanguage
	{
		Chinese,
		English,
		Japanese,
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public static class Application
	{
		/// <summary>
		/// Starts at 60 here; Unity's default is -1.
		/// </summary>
		public static int targetFrameRate { get; set; } = 60;

		/// <summary>From the LANG setting: ja… is Japanese, zh… Chinese, anything else English.</summary>
		public static SystemLanguage systemLanguage {
			get {
				string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
				return lang.StartsWith("ja") ? SystemLanguage.Japanese : lang.StartsWith("zh") ? SystemLanguage.Chinese : SystemLanguage.English;
			}
		}

		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }

		/// <summary>The level loads at the end of the frame.</summary>
		public static void LoadLevel(int index)
		{
			Engine.levelToLoad = index;
		}

		public static void LoadLevel(string name)
		{
			LoadLevel(Engine.SceneIndex(name));
		}

		public static void OpenURL(string url)
		{
			// Only prints the address, where Unity opens it.
			Console.WriteLine("OpenURL: " + url);
		}

		/// <summary>Ends the loop; PlayerPrefs are saved, as at Unity's quit.</summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			Engine.quit = true;
		}
	}
}
