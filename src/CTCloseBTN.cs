/*
 * Hides the terrain window, passing false, when the button is pressed down.
 */
using UnityEngine;

public class CTCloseBTN : MonoBehaviour {
	void OnPress(bool isPressed)
	{
		if(isPressed)
			GUID.instance.hideTerrainWindow(false);
	}
}
