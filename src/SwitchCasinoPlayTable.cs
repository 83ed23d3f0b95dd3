/*
 * Toggles the casino play table on each click, setting Control.GUIClick first.
 */
using UnityEngine;

public class SwitchCasinoPlayTable : MonoBehaviour
{
    void OnClick()
    {
        Control.GUIClick = true;
        if (CasinoPlayTable.instance.gameObject.activeSelf)
            CasinoPlayTable.instance.SetVisible = false;
        else
            CasinoPlayTable.instance.SetVisible = true;
    }
}
