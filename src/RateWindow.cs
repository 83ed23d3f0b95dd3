/*
 * A yes/no prompt: init sets the texts and callbacks, and visible shows or hides the prompt with a
 * tween while toggling game control. Ok hides the prompt and then runs the confirm callback;
 * Cancel runs the cancel callback only if one was given.
 */
using UnityEngine;
using System;

public class RateWindow : MonoBehaviour {

	System.Action clicker;
	System.Action canceler;
	public UILabel text;
	public UILabel LabelYes;
	public UILabel LabelNo;

	public static RateWindow instance;
	public static bool wasLikeReq = false;

	public void init(string pText, string pOkText, System.Action byClick, System.Action byCancel=null) {
		clicker = byClick;
		canceler = byCancel;
		text.text = pText;
		LabelYes.text = pOkText;
		LabelNo.text = Language.GetValue ("RATE_NO");
	}
	
	public bool visible {
		get {
			return gameObject.activeSelf;
		}
		set {
			instance = this;
			ShowHideTweener sht = GetComponent<ShowHideTweener> ();
			if (value) {
				// Control is disabled here and re-enabled in OnHide, which the tween sends when it
				// finishes or which is called directly when there is no tween.
				Control.Disable();
				NGUITools.SetActive (gameObject, true);
				if (sht) {
					sht.Show();
				}
			} else {
				if (sht) {
					sht.Hide();
				} else {
					OnHide ();	
				}
			}
		}
	}

	void OnHide ()
	{
		NGUITools.SetActive (gameObject, false);
		Control.Enable();
	}

	public void Ok(){
		visible = false;
		// init must have set clicker before Ok runs.
		clicker ();
	}

	public void Cancel() {
		if (canceler != null) canceler ();
	}
}
