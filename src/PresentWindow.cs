/*
 * Shows the gifts window by activating it, asking the server for new gifts, filling one row per
 * stored gift, playing the show tween and disabling game control. Hiding plays the hide tween,
 * whose OnHide message deactivates the window and re-enables control.
 */
using UnityEngine;
using System.Collections.Generic;

public class PresentWindow : MonoBehaviour {
	public PresentItemContainer itemsContainer;
	public static PresentWindow instance;
	public UILabel label;

	public void init() {
		itemsContainer.numItems = Gifts.instance.gottenGifts.Count;
		List<PresentItem> items = itemsContainer.getItems();
		label.text = Language.GetValue ("YOUR_GIFTS");
		// Rows and gifts are matched by index, which relies on numItems having just made the
		// active row count equal the gift count.
		for (int i=0; i< items.Count; ++i) {
			items[i].init(Gifts.instance.gottenGifts[i]);
				}
	}

	
	public bool visible {
				get {
						return gameObject.activeSelf;
				}
				set {
			// Registers this as the static instance that Gifts uses to refresh an open window.
			instance = this;
			ShowHideTweener sht = GetComponent<ShowHideTweener> ();
						if (value) {
			NGUITools.SetActive (gameObject, true);
			Gifts.instance.checkGifts();
			init();
			if (sht) {
				sht.Show();
			}
			Control.Disable ();
				} else {
						if (sht) {
								sht.Hide ();
						} else {
								OnHide ();	
						}
				}
		}
	}

		private void OnHide ()
		{
		NGUITools.SetActive (gameObject, false);
		Control.Enable ();
		}
}
