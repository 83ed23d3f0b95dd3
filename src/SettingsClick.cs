/*
 * A press calls ShowSettingsWindow with OnOff; when OnOff is true, it is ignored unless Traning
 * allows SETTINGS_OPEN.
 */
using UnityEngine;
public class SettingsClick : MonoBehaviour
{
    public bool OnOff;
    
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            if (!Traning.isEnabled(EnableAction.SETTINGS_OPEN, string.Empty) && OnOff )
            {
                return;
            }
            Control.GUIClick = true;
            GUID.instance.ShowSettingsWindow(OnOff);
        }
    }
}
