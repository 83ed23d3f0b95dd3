/*
 * Holds named text tables read from Resources or from .txt files under Application.dataPath, each
 * split into lines. Load relies on instance, which is set in Awake. GetTable finds a table by
 * name.
 */
using UnityEngine;
using System.IO;
using System;
using Object = UnityEngine.Object;

[System.Serializable]
public class Table
{
	public string name;
	public string url;
	[System.NonSerialized]
	public string text;
	public string file;
	[System.NonSerialized]
	public string[] lines;
}

public class Tables : MonoBehaviour
{
	public bool online = false;
	public bool fromFile = false;
	public Table[] tables;
	public static Tables instance;
	
	void Awake()
	{
		instance = this;	
	}
	
	public static void Load()
	{
		instance.LoadTables();
	}
	
	public void LoadTables()
	{
		foreach (Table t in tables)
		{
			string text = LoadFromFile(t.file);
			// An empty file result keeps whatever text the table already had.
			if (text!=string.Empty)
				t.text = text;
			if (!string.IsNullOrEmpty(t.text))
			{
				// Splitting on both '\r' and '\n' leaves empty entries for CRLF text: "a\r\nb"
				// gives "a", "", "b".
				t.lines = t.text.Split(new char[]{'\r', '\n'});
			}
		}
	}
	
	public static Table GetTable(string name)
	{
		foreach (Table t in instance.tables)
		{
			if (t.name == name)
				return t;
		}
		
		// Returns null when no table has the name.
		return null;
	}

    public static string LoadFromFile(string filePath)
    {
		string ret;
		if (filePath.StartsWith("/Resources"))
		{
			// Drops the 11 characters of "/Resources/", e.g. "/Resources/Tables/shop" becomes
			// "Tables/shop".
			filePath = filePath.Substring(11);
			TextAsset tx = (TextAsset)Resources.Load(filePath, typeof(TextAsset));
			ret = tx.text;
		}
		else
		{
			// Any other path is relative to Application.dataPath, with ".txt" appended.
			StreamReader sr = new StreamReader(Application.dataPath + filePath + ".txt");
			ret = sr.ReadToEnd();
			sr.Close();
		}
        return ret;
	}

}
