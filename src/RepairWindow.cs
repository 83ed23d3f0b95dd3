/*
 * Shows what switching an entity to a named state costs and, on confirm, pays the cost and
 * switches the state. init fills the labels, the icon and one IncItem per non-coin required item.
 * repair either pays or asks GUID to report the shortfall, and then hides the window. The state
 * name is remembered between calls, so IncItem can re-run init with null to refresh the same
 * request. visible disables Control while the window is open, and OnHide enables it again.
 */
using UnityEngine;

public class RepairWindow : MonoBehaviour {
	public IncItemsContainer Items;
	public static RepairWindow instance;
    public EntityBase myEntity;
	public UILabel coinLabel;
	public UILabel timeLabel;
	public UILabel matText;
	public UILabel Label;
	public UILabel info;
	public UILabel coinText;
	public UILabel timeText;
	public UILabel butLabel;
	public SpriteRenderer buildingIconspr;
    /// <summary>
    /// Kept across init calls, because a null or empty argument leaves the previous name in place.
    /// </summary>
    private string newName;
	
	public void init(EntityBase pEntity, string pNewName)
	{
        instance = this;
		myEntity = pEntity;
        if (myEntity.audio)
            myEntity.audio.mute = false;
        if (pNewName != null && pNewName != string.Empty)
            newName = pNewName;
        // When state is null, the labels and item cells keep whatever they showed before.
        var state = pEntity.GetStateByName(newName);
		var count = 0;
        Label.gameObject.SetActive(!Traning.Active);
        info.gameObject.SetActive(!Traning.Active);
        if (state != null)
		{
			timeLabel.text = Clocks.secToStr(state.timer);
			matText.text = Language.GetValue("NEED_MATERIALS", string.Empty, string.Empty);
			Label.text = Language.GetValue(myEntity.name, string.Empty, string.Empty);
			info.text = Language.GetValue(myEntity.name + "_INFO", string.Empty, string.Empty);
			coinText.text = Language.GetValue("WORK_PRICE", string.Empty, string.Empty);
            // The icon frame stays hidden unless the entity's textured object has a
            // SpriteRenderer.
            buildingIconspr.transform.parent.gameObject.SetActive(false);
            SpriteRenderer img = myEntity.texturedObject.GetComponent<SpriteRenderer>();
            if (img != null)
            {
                buildingIconspr.sprite = img.sprite;
                buildingIconspr.transform.parent.gameObject.SetActive(true);
            }
            EntityShop shop = myEntity.GetComponent<EntityShop>();
            if (shop != null)
            {
                butLabel.text = Language.GetValue("REPAIR", string.Empty, string.Empty);
                timeText.text = Language.GetValue("TIME_REPAIR", string.Empty, string.Empty);
            }
            else
            {
                if (newName == "mine")
                    butLabel.text = Language.GetValue("STARTMINE", string.Empty, string.Empty);
                else
                    butLabel.text = Language.GetValue("REPAIR", string.Empty, string.Empty);
                timeText.text = Language.GetValue("TIME_MINE", string.Empty, string.Empty);
            }
			// First pass: the coin cost goes to coinLabel, and the other entries are counted to
			// size the container.
			foreach(var p in state.requiredItems)
			{
				if(p.typeName == "coin")
				{
					coinLabel.text = p.count.ToString();
				}
				else
				{
					count ++;
				}
			}
			
			Items.numItems = count;
			
			var incItems = Items.getItems();
			
			count = 0;
			// The second pass walks the same order, so the nth non-coin entry fills the nth active
			// cell.
			foreach(var p in state.requiredItems)
			{
				if(p.typeName != "coin")
				{
					incItems[count ++].init(p.typeName, p.count);
				}
			}
        }
	}
	
	public bool visible
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			ShowHideTweener animater = GetComponent<ShowHideTweener>();
			if (value)
			{
				Control.Disable();
				gameObject.SetActive(true);
				
				if (animater)
				{
					animater.Show();
				}
			}
			else
			{
				// Without a ShowHideTweener, OnHide runs directly to deactivate the window and
				// enable Control.
				if (animater)
				{
					animater.Hide();
				}
				else
				{
					OnHide();
				}
			}
		}
	}
	
    private void OnShow()
    {
        Traning.changeState(EnableAction.TOWNSHOP_REP_SHOW, null);
    }

    private void OnHide()
    {
        gameObject.SetActive(false);
        Control.Enable();
    }

    public void repair()
    {
        EntityStateType state = myEntity.GetStateByName(newName);
        if (PlayerItems.Enought(state.requiredItems))
        {
            PlayerItems.pay(state.requiredItems, myEntity.gameObject);
            myEntity.ChangeState(newName);
            Traning.changeState(EnableAction.TOWNSHOP_REPAIR, null);
            Sections.changed = true;
            TapJoyInit.TJEvent(TJEvents.shop_repaired, myEntity.name);
        }
        else
        {
            GUID.instance.notEnought(state.requiredItems, myEntity, newName);
        }
        // The window hides whether or not the payment succeeded.
        visible = false;
    }
}
