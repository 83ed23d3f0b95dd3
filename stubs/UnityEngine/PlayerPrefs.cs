// Stand-in for the Unity engine: PlayerPrefs, kept in the file PlayerPrefs.json in EngineLoop.DataPath
// (written by Save and when the application quits).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

		static PlayerPrefs()
		{
			Load();
		}

		static string FilePath { get { return Path.Combine(EngineLoop.DataPath, "PlayerPrefs.json"); } }

		public static bool HasKey(string key) { return s_Values.ContainsKey(key); }

		public static void DeleteKey(string key) { s_Values.Remove(key); }

		public static void SetInt(string key, int value) { s_Values[key] = value; }

		public static void SetString(string key, string value) { s_Values[key] = value; }

		// "" when the key is missing or holds a number.
		public static string GetString(string key)
		{
			object value;
			return s_Values.TryGetValue(key, out value) && value is string ? (string)value : "";
		}

		public static void Save()
		{
			Directory.CreateDirectory(EngineLoop.DataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Values));
		}

		internal static void Load()
		{
			s_Values.Clear();
			if (!File.Exists(FilePath))
				return;
			foreach (KeyValuePair<string, JsonElement> p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
			{
				if (p.Value.ValueKind == JsonValueKind.String)
					s_Values[p.Key] = p.Value.GetString();
				else if (p.Value.ValueKind == JsonValueKind.Number)
					s_Values[p.Key] = p.Value.GetInt32();
			}
		}
	}
}
