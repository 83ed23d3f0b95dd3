using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game texts of the current language. Each language is a text asset "lang_&lt;code&gt;" in Resources with
/// one "KEY&lt;TAB&gt;text" per line; in a text, "\n" stands for a line break and {0}, {1} for the
/// arguments of GetValue. A key without a text gives the key itself.
/// </summary>
public static class Language
{
	public static string curLang = "en";
	static Dictionary<string, string> texts = null;

	/// <summary>
	/// Loads the texts of a language code; an empty code or a language without data keeps the current
	/// one.
	/// </summary>
	public static void doLoad(string pLang)
	{
		if (string.IsNullOrEmpty(pLang))
			pLang = curLang;
		TextAsset asset = Resources.Load("lang_" + pLang, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.Log("no texts for language " + pLang);
			if (texts == null)
				texts = new Dictionary<string, string>();
			return;
		}
		curLang = pLang;
		texts = new Dictionary<string, string>();
		foreach (string line in asset.text.Split('\n'))
		{
			int tab = line.IndexOf('\t');
			if (tab < 1)
				continue;
			texts[line.Substring(0, tab)] = line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n");
		}
	}

	public static string GetValue(string key)
	{
		if (texts == null)
			doLoad(curLang);
		string val;
		if (texts.TryGetValue(key, out val))
			return val;
		return key;
	}

	public static string GetValue(string key, string p1)
	{
		return GetValue(key).Replace("{0}", p1);
	}

	public static string GetValue(string key, string p1, string p2)
	{
		return GetValue(key, p1).Replace("{1}", p2);
	}
}
