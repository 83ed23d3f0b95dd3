/*
 * Takes its label from the "GETBONUS" text at start and, on click, sets Control.GUIClick and calls
 * doGet on the bonus window.
 */
using System;
using UnityEngine;

public class ConfirmBonusButton : MonoBehaviour
{
    public UILabel text;

    // Use this for initialization
	void Start () {
        text.text = Language.GetValue("GETBONUS", String.Empty);
	}
	
	void OnClick () {
        Control.GUIClick = true;

        GUID.instance.bonusWindow.doGet();        
	}
}
