// Stand-in for the Unity engine: Resources (text assets read from the files under EngineLoop.ResourcesPath)
// and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		string m_Text;

		public TextAsset(string text)
		{
			m_Text = text;
		}

		public string text { get { return m_Text; } }

		public override string ToString() { return m_Text; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		// path is relative to the Resources folder, without the file's extension. Only text assets are there;
		// null for anything else, as for a missing asset.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				return null;
			Object asset;
			if (s_Loaded.TryGetValue(path, out asset))
				return asset;
			string full = Path.Combine(EngineLoop.ResourcesPath, path);
			string folder = Path.GetDirectoryName(full);
			string file = null;
			if (Directory.Exists(folder))
			{
				string[] found = Directory.GetFiles(folder, Path.GetFileName(full) + ".*");
				Array.Sort(found, StringComparer.Ordinal);
				if (found.Length > 0)
					file = found[0];
				else if (File.Exists(full))
					file = full;
			}
			if (file == null)
				return null;
			asset = new TextAsset(File.ReadAllText(file));
			asset.name = Path.GetFileName(path);
			s_Loaded[path] = asset;
			return asset;
		}

		internal static void Clear()
		{
			s_Loaded.Clear();
		}
	}
}
