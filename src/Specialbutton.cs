/*
 * Flags every press and release as a GUI click, and opens the special offer on click.
 */
using UnityEngine;

public class Specialbutton : MonoBehaviour
{
    public UILabel textLabel;
    public UILabel timeLabel;
    public UISprite timeBack;

    void OnPress(bool isPressed)
    {
        Control.GUIClick = true;
    }
    void OnClick()
    {
        SpecialOffer.showOffer();
    }
}
