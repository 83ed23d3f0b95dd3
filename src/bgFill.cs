using UnityEngine;

/// <summary>
/// Brings back the HUD elements that hide themselves while the tutorial runs (the money panel turns
/// itself off when enabled during the tutorial, and nothing else turns it on again).
/// </summary>
public static class bgFill
{
	public static void enableEl()
	{
		foreach (GUIMoneyRuby money in GUID.instance.GetComponentsInChildren<GUIMoneyRuby>(true))
			money.gameObject.SetActive(true);
	}
}
