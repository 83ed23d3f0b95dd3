// Stand-in for the NGUI UI library (2.x-era API): NGUITools, the helpers the game calls.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Switches the object on or off. Switching on an object whose children are all off switches
	/// them on too, down the hierarchy, as the older nested-less active state expected.
	/// </summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; ++i)
			if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; ++i)
			Activate(t.GetChild(i));
	}

	/// <summary>
	/// Sounds are not played.
	/// </summary>
	public static void PlaySound(AudioClip clip, float volume, float pitch) { }
}
