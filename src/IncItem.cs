/*
 * Shows one required-item cell with the needed count and the item sprite, plus a check icon when
 * the player holds enough or a ruby button priced for the shortfall. Clicking that button adds the
 * missing items and re-runs init on whichever store or repair window is visible.
 */
using UnityEngine;

public class IncItem : MonoBehaviour {
	public UISprite okIcon;
	public UILabel label;
	public UISprite sprite;
	public RubyButton ruby;
	
	public void init(string pName, int pCount)
	{
		var missing = pCount - PlayerItems.itemCount(pName);
		var ruCost = 0;
		if(missing < 0)
			missing = 0;
		else if(missing > 0)
		{
			ruCost = QuestTable.ItemPrice(pName, true) * missing;
			// Example: need 5 and hold 3 gives missing 2; a price of 0 per item gives 0, which is
			// raised to 1.
			if(ruCost < 1)
				ruCost = 1;
		}
		gameObject.name = pName;
		NGUITools.SetActive(okIcon.gameObject, ruCost == 0);
		label.text = pCount.ToString();
		sprite.spriteName = pName;
		sprite.MakePixelPerfect();
		NGUITools.SetActive(ruby.gameObject, ruCost > 0);
		ruby.init(pName, missing, ruCost);
        // Removing the handler before adding it keeps a single subscription when init runs again.
        ruby.ClickEvent -= rubyClick;
        ruby.ClickEvent += rubyClick;
	}
	
	void rubyClick()
	{
		PlayerItems.AddItem(ruby.item, ruby.count, EntityStorage.instance.gameObject, false, false);
		if(StoreInc.instance != null && StoreInc.instance.visible)
			StoreInc.instance.init();
		if(RepairWindow.instance != null && RepairWindow.instance.visible)
			RepairWindow.instance.init(RepairWindow.instance.myEntity, null);
	}
}
