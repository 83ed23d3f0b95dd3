/*
 * Calls GUID.instance.ShowStoreInc when the button goes down, the counterpart of CloseIncButton.
 */
using UnityEngine;

public class UpgradeButton : MonoBehaviour 
{
    void OnPress(bool isPressed)
    {
        if(isPressed)
        {
            GUID.instance.ShowStoreInc();         
        }
    }
}
