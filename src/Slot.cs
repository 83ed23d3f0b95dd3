/*
 * Shows one shop slot's item icon and count, and on click removes that item from sale when the
 * training step allows it.
 */
using UnityEngine;

public class Slot : MonoBehaviour {
	public UILabel num;
	public UISprite icon;
	
	public void init(string name, int count = 0) {
		// A null name blanks the slot.
		if(name == null) {
			num.gameObject.SetActive(false);
			icon.gameObject.SetActive(false);
		}
		else {
			if(!num.gameObject.activeSelf) {
				num.gameObject.SetActive(true);
				icon.gameObject.SetActive(true);
			}
			icon.spriteName = name;
			icon.MakePixelPerfect();
			num.text = count.ToString();
			
		}
	}
	
	void OnClick() {
		if(Traning.isEnabled( EnableAction.SHOP_REMOVE )) {
			TownShop.instance.removeFromSell(icon.spriteName);
		}
	}
}
