/*
 * Hides the casino window when the attached NGUI widget is clicked.
 */
using UnityEngine;

public class CloseCasinoWindow : MonoBehaviour
{
    void OnClick()
    {
        CasinoWindow.instance.visible = false;
    }
}
