/*
 * Calls GUID.instance.hideLevelUp when the press on this widget is released.
 */
using UnityEngine;

public class LUPCloseButton : MonoBehaviour {
    void OnPress (bool isPressed) {
        if (!isPressed) 
            GUID.instance.hideLevelUp();
    }
}
