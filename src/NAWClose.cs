/*
 * Closes the resource-purchase window and marks a GUI press for Control.
 */
using UnityEngine;

public class NAWClose : MonoBehaviour
{
	private void OnPress(bool isPressed)
	{
		if (isPressed) Control.GUIClick = true;
	}

	private void OnClick()
	{
		GUID.instance.closeNAW();
		Traning.changeState(EnableAction.NAW_CLOSE);
	}
}
