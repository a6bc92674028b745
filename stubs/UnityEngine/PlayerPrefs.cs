// Stand-in for Unity's PlayerPrefs (not Unity's code): kept in a plain text file, one key a line (the key, a tab,
// the value as JSON), so that a save outlives the process as it does on a phone. The file is the PLAYER_PREFS
// setting, PlayerPrefs.txt in the working folder unless given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly string path = Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "PlayerPrefs.txt";
		static readonly Dictionary<string, object> values = Load();

		static Dictionary<string, object> Load()
		{
			var loaded = new Dictionary<string, object>();
			foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0]) {
				string[] keyAndValue = line.Split('\t', 2);
				JsonElement value = JsonDocument.Parse(keyAndValue[1]).RootElement;
				loaded[keyAndValue[0]] = value.ValueKind == JsonValueKind.Number ? (object)value.GetInt32() : value.GetString();
			}
			return loaded;
		}

		public static void Save()
		{
			File.WriteAllLines(path, values.Select(pair => pair.Key + "\t" + JsonSerializer.Serialize(pair.Value)));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			values.Clear();
		}
	}
}
