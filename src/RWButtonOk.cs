/*
 * Calls the repair window's repair step when the button is pressed down.
 */
using UnityEngine;

public class RWButtonOk : MonoBehaviour {
	void OnPress(bool isPressed)
	{
		if (isPressed)
        {
            RepairWindow.instance.repair();
        }		
	}
}
