/*
 * Sends the mob on button release, with no training check.
 */
using UnityEngine;

public class confirmButtonMob : MonoBehaviour {
	void OnPress(bool isPressed) {
        if (!isPressed) {
            GUID.instance.sendMob();
        }
	}
}
