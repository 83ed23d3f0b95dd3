/*
 * On press-down, switches the shop to pageName, but only if the training state allows that page
 * switch.
 */
using UnityEngine;

public class ShopTab : MonoBehaviour
{
    public string pageName;

	void OnPress(bool isPressed)
	{
        if(isPressed)
        {
            if(Traning.isEnabled(EnableAction.SHOP_PAGE_SWITCH,pageName))
            {
                Control.GUIClick = true;
                Shop.instance.changePage(pageName);
            }
        }
	}
}
