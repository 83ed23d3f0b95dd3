/*
 * Calls GUID.instance.HideStoreInc when the button goes down, not on release.
 */
using UnityEngine;

public class CloseIncButton : MonoBehaviour 
{
    void OnPress(bool isPressed)
    {
        if(isPressed)
        {
            GUID.instance.HideStoreInc();
        }
        
    }
}
