using UnityEngine;

/// <summary>
/// Showing and hiding of a window through its ShowHideTweener, which calls the window's OnHide at
/// the end of hiding; without a tweener the window hides at once.
/// </summary>
public static class ShowHide
{
	/// <summary>
	/// Starts the showing of an active window; false when it has no tweener.
	/// </summary>
	public static bool show(GameObject window)
	{
		ShowHideTweener sht = window.GetComponent<ShowHideTweener>();
		if (sht)
			sht.Show();
		return sht;
	}

	public static void hide(GameObject window, System.Action onHide)
	{
		ShowHideTweener sht = window.GetComponent<ShowHideTweener>();
		if (sht)
			sht.Hide();
		else
			onHide();
	}
}
