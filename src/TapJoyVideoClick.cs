/*
 * On press, if Traning enables TAPJOY_SHOW, sets Control.GUIClick, logs coin, ruby and time
 * values, and shows the Tapjoy full-screen ad.
 */
using UnityEngine;

public class TapJoyVideoClick : MonoBehaviour
{

	void OnPress (bool isPressed)
	{
		if (isPressed && Traning.isEnabled (EnableAction.TAPJOY_SHOW)) {
			Control.GUIClick = true;
			MimeniaFlurry.log("UI - Offer Wall Opened", MimeniaFlurry.userCoins() + MimeniaFlurry.userRubies() + MimeniaFlurry.totalTime() + MimeniaFlurry.levTime());
			TapjoyPlugin.ShowFullScreenAd ();
		}
	}
}
