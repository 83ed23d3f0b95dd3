/*
 * When pressed down (not on release), marks the click as a GUI click and sends a boost to the open
 * timer bar, or else to the wharf window.
 */
using UnityEngine;

public class SpeedUpClick : UnityEngine.MonoBehaviour
{
    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            Control.GUIClick = true;
            if (TimerBar.instance != null)
                TimerBar.instance.doBoost();
            else if (WharfWindow.instance != null)
                WharfWindow.instance.doBoost();
        }
    }
}
