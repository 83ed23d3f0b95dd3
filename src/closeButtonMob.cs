/*
 * Closes the mob quest window on release when training permits it.
 */
using UnityEngine;

public class closeButtonMob : MonoBehaviour {
    private void OnPress(bool isPressed)  {
        if (!isPressed && Traning.isEnabled(EnableAction.MOB_QUEST_CLOSE)) {
            GUID.instance.hideMobQuest();
        }
    }
}
