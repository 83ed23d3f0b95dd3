using UnityEngine;

/// <summary>
/// Global font data used in game.
/// </summary>
[System.Serializable]
public class FontPrefab
{
	public string Arial;

	public string Cardinal;

	public string localeName = "en";

	public string name = "combo";

	/// <summary>
	/// Default atlas name, used unless a serialized value overrides it.
	/// </summary>
	public string mainAtlasName = "Atlas_SD";
}
