/*
 * On click, if Traning allows it, this closes the repair window and reports REPAIR_CLOSE to
 * Traning.
 */
using UnityEngine;

public class RWCloseButton : MonoBehaviour {
    void OnClick()
    {
        if(Traning.isEnabled(EnableAction.REPAIR_CLOSE, string.Empty))
        {
            RepairWindow.instance.visible = false;
            Traning.changeState(EnableAction.REPAIR_CLOSE, null);
        }
    }
}
