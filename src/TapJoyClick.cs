/*
 * When pressed and Traning.isEnabled allows TAPJOY_SHOW, flags the click as GUI-handled, logs
 * player stats to analytics and opens the Tapjoy offer wall.
 */
using UnityEngine;

public class TapJoyClick : MonoBehaviour {
	
	private void OnPress(bool isPressed)
	{
		if (isPressed && Traning.isEnabled(EnableAction.TAPJOY_SHOW)) 
		{
			Control.GUIClick = true;

			MimeniaFlurry.log("UI - Offer Wall Opened", 
			                 MimeniaFlurry.userCoins() +
			                 MimeniaFlurry.userRubies() +
			                 MimeniaFlurry.totalTime() + 
			                 MimeniaFlurry.levTime()); 

			TapjoyPlugin.ShowOffers ();
		}
	}
        
}
