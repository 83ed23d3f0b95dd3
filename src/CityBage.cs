/*
 * A badge that only toggles its whole object. The string overload sets the sprite name first, and
 * the int argument is ignored.
 */
using UnityEngine;

public class CityBage : BageBase
{
    public UISprite icon;

    public override void switchIconsOn(string pName)
    {
        icon.spriteName = pName;
        switchIconsOn(0);
    }
    public override void switchIconsOn(int div=0)
        {
                gameObject.SetActive(true);
        }
    public override void switchIconsOff()
        {
                gameObject.SetActive(false);
        }

}
