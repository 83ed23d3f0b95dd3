/*
 * Quest window that, when shown, sets its title and reruns Init on every quest row, then plays a
 * ShowHideTweener if one is attached; hiding goes to that tweener, or else deactivates at once and
 * calls Control.Enable.
 */
using UnityEngine;

public class FBQuestWindow : MonoBehaviour {
	
	public FBQuestItem[] buttons;
	public UILabel title;
		
	public static FBQuestWindow instance;
	
	public bool visible {
		get {
			return gameObject.activeSelf;
		}
		set {
			// The static instance is recorded only here, so it stays null until visible is first
			// assigned.
			instance = this;			
			ShowHideTweener tweener = GetComponent<ShowHideTweener>();
			if (value) {
				NGUITools.SetActive(gameObject, true);
				title.text = Language.GetValue("FB_FRIENDLY", string.Empty, string.Empty);
				Init ();
				if (tweener)
					tweener.Show();
			} else {
				if (tweener)
					tweener.Hide();
				else
					OnHide();
			}
		}
	}
	
	public void Init() {
		// Rebuilding each row on every show picks up any change in Friends.questStage since the
		// last show.
		foreach (FBQuestItem item in buttons) {
			item.Init ();
		}
	}
	
	void OnShow()
	{
	}
	
	void OnHide()
	{
		NGUITools.SetActive(gameObject, false);
		Control.Enable();
	}
}
