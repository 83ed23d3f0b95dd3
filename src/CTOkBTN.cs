/*
 * On click, hides the terrain window, passing true instead of the close button's false.
 */
using UnityEngine;

public class CTOkBTN : MonoBehaviour {
	public void OnClick()
	{
		GUID.instance.hideTerrainWindow(true);
	}
}
