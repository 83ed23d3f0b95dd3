/*
 * Hides the bank on click, marking the click as a GUI click first.
 */
using UnityEngine;

public class BankCloser : MonoBehaviour
{

    void OnClick()
    {
        Control.GUIClick = true;
        GUID.instance.HideBank();
    }
}
