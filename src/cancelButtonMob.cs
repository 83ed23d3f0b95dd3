/*
 * Cancels the open mob quest on release, when training allows closing.
 */
using UnityEngine;

public class cancelButtonMob : MonoBehaviour {
    private void OnPress(bool isPressed)  {
        if (!isPressed && Traning.isEnabled(EnableAction.MOB_QUEST_CLOSE)) {
            // The entity moves on before the window hides.
            GUID.instance.questWindow.CancelQuest();
            GUID.instance.hideMobQuest();
        }
    }
}
