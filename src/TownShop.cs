/*
 * Runs the window for a town shop building, where the player chooses inventory items to sell and
 * friends to staff it, and it shows the coin, experience and hours the sale will give. init stores
 * the building, and it must be called before the window is shown, because showing calls prepare
 * and every later method reads that building. prepare lays out the worker slots and then calls
 * storeRecount. addToSell and removeFromSell edit the building's lastSet list and then recount.
 * The recount stores timeNum, coinNum and expNum, which getQuest and doIt then use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TownShop : MonoBehaviour
{
	/// <summary>
	/// These slots mirror lastSet entry by entry. Any slot whose index is past the end of lastSet
	/// is cleared.
	/// </summary>
	public SlotContainer TradeItems;

	public SocialItem[] SocialItems;

	public StoreShopItemsContainer InStore;

	public UILabel shopName;

	public UILabel butText;

	public UILabel workerComment;

	/// <summary>
	/// Set in Awake, so the most recently awakened shop window is the one reached through this
	/// field, including from shopWindowClose.
	/// </summary>
	public static TownShop instance;

	public EntityShop myEntity;

	public UILabel time;

	public UILabel coin;

	public UILabel exp;

	/// <summary>
	/// The sale length in hours, written only by storeRecount and never below 6. addToSell refuses
	/// new items once it is above 15.
	/// </summary>
	private int timeNum;

	/// <summary>
	/// Kept as a float sum and floored both for display and for the coin reward in getQuest.
	/// </summary>
	private float coinNum;

	private int expNum;

	public bool visible
	{
		get
		{
			return base.gameObject.activeSelf;
		}
		set
		{
			ShowHideTweener tweener = base.GetComponent<ShowHideTweener>();
			// Showing disables Control before prepare runs. Hiding without a tweener calls OnHide
			// directly, which deactivates the window and enables Control again.
			if (value)
			{
				Control.Disable();
				base.gameObject.SetActive(true);
				this.prepare();
				if (tweener)
				{
					tweener.Show();
				}
			}
			else if (tweener)
			{
				tweener.Hide();
			}
			else
			{
				this.OnHide();
			}
		}
	}

	public TownShop()
	{
    }

    public void Awake()
    {
        TownShop.instance = this;
        // Sets the step size used by addToSell and removeFromSell. At 1, each click moves one
        // unit.
        InStore.mult = 1;
    }

    public void init(EntityShop pEntity)
    {
        this.myEntity = pEntity;
    }

    private void prepare()
    {
        UIDraggablePanel panel = InStore.GetComponent<UIDraggablePanel>();
        if (panel)
        {
            panel.SetDragAmount(10f, 0f, false);
        }
        this.shopName.text = Language.GetValue(this.myEntity.name, string.Empty, string.Empty);
        this.shopName.gameObject.SetActive(!Traning.Active);
        this.workerComment.gameObject.SetActive(!Traning.Active);
        this.butText.text = Language.GetValue("STARTSHOP", string.Empty, string.Empty);
        // One worker sits at -225, and two sit at -370 and -80. Any other workNum, including 0,
        // moves only the first two slots.
        if (this.myEntity.workNum == 1)
        {
            this.SocialItems[0].transform.localPosition = new Vector3(-225f, 208f, 0f);
        }
        else if (this.myEntity.workNum == 2)
        {
            this.SocialItems[0].transform.localPosition = new Vector3(-370f, 208f, 0f);
            this.SocialItems[1].transform.localPosition = new Vector3(-80f, 208f, 0f);
        }
        else
        {
            this.SocialItems[0].transform.localPosition = new Vector3(-515f, 208f, 0f);
            this.SocialItems[1].transform.localPosition = new Vector3(-225f, 208f, 0f);
        }
        for (int i = 0; i < this.SocialItems.Length; i++)
        {
            // Only the first workNum slots are shown. An empty string in workerIDs marks a vacant
            // place; any other ID is looked up in Friends.instance.friends for its name and
            // picture.
            if (i < this.myEntity.workNum)
            {
                this.SocialItems[i].gameObject.SetActive(true);
                if (this.myEntity.workerIDs[i] == string.Empty)
                {
                    this.SocialItems[i].setEmpty();
                }
                else
                {
                    this.SocialItems[i].setFull(this.myEntity.workerIDs[i]);
                    this.SocialItems[i].Name.text = Friends.instance.friends[this.myEntity.workerIDs[i]].Name;
                    // This stored name is a localization key, so it is translated before it is
                    // shown.
                    if (this.SocialItems[i].Name.text == "NAME_FERMER")
                    {
                        this.SocialItems[i].Name.text = Language.GetValue(this.SocialItems[i].Name.text, string.Empty, string.Empty);
                    }
                    this.SocialItems[i].Face.spriteName = Friends.instance.friends[this.myEntity.workerIDs[i]].picture;
                }
            }
            else
            {
                this.SocialItems[i].gameObject.SetActive(false);
            }
        }
        // All places filled gives HAVE_WORKERS. Exactly one vacancy gives NEED_WORKERS_1, and any
        // other count gives NEED_WORKERS_2; both of these receive workNum.
        if (this.isReady())
        {
            this.workerComment.text = Language.GetValue("HAVE_WORKERS", string.Empty, string.Empty);
        }
        else if (this.workersNeeded() == 1)
        {
            this.workerComment.text = Language.GetValue("NEED_WORKERS_1", this.myEntity.workNum.ToString(), string.Empty);
        }
        else
        {
            this.workerComment.text = Language.GetValue("NEED_WORKERS_2", this.myEntity.workNum.ToString(), string.Empty);
        }
        this.storeRecount();
    }

    public void storeRecount()
    {
        int stock = 0;
        // Clamps lastSet to current inventory. Entries with no stock are removed, and i-- keeps
        // the element that shifts into the freed index from being skipped. For example, 8 chosen
        // with 5 in stock becomes 5.
        for (int i = 0; i < this.myEntity.lastSet.Count; i++)
        {
            stock = PlayerItems.itemCount(this.myEntity.lastSet[i].typeName);
            if (stock == 0)
            {
                this.myEntity.lastSet.Remove(this.myEntity.lastSet[i]);
                i--;
            }
            else if (this.myEntity.lastSet[i].count > stock)
            {
                this.myEntity.lastSet[i].count = stock;
            }
        }
        // Each store entry shows stock minus what is already in the trade slots. With 10 owned and
        // 4 chosen, the entry reads 6.
        this.InStore.numItems = this.myEntity.myGoods.Length;
        List<StoreShopItem> items = this.InStore.getItems();
        for (int j = 0; j < items.Count; j++)
        {
            items[j].gameObject.name = this.myEntity.myGoods[j];
            items[j].item.spriteName = this.myEntity.myGoods[j];
            items[j].item.MakePixelPerfect();
            stock = PlayerItems.itemCount(this.myEntity.myGoods[j]);
            if (stock > 0)
            {
                items[j].count.text = (stock - this.inSlotCount(this.myEntity.myGoods[j])).ToString();
            }
            else
            {
                items[j].count.text = "0";
            }
        }
        this.coinNum = 0;
        this.expNum = 0;
        for (int k = 0; k < this.TradeItems.SlotItems.Length; k++)
        {
            if (k < this.myEntity.lastSet.Count)
            {
                this.TradeItems.SlotItems[k].init(this.myEntity.lastSet[k].typeName, this.myEntity.lastSet[k].count);
                // Coin is price times count times 1.8. A price of 5 with a count of 4 gives 36.
                this.coinNum += (QuestTable.ItemPrice(this.myEntity.lastSet[k].typeName, false) * (float)this.myEntity.lastSet[k].count) * 1.8f;
                this.expNum += QuestTable.ItemExp(this.myEntity.lastSet[k].typeName) * this.myEntity.lastSet[k].count;
            }
            else
            {
                this.TradeItems.SlotItems[k].init(null, 0);
            }
        }
        // Hours are coin divided by 10 plus sqrt(level) times (level - 5), rounded up. At level 9
        // the divisor is 10 + 3*4 = 22, so 330 coin gives exactly 15 hours.
        this.timeNum = Mathf.CeilToInt(this.coinNum / (10f + (Mathf.Sqrt((float)Player.instance.level) * (Player.instance.level - 5))));
        if (this.timeNum < 6)
        {
            this.timeNum = 6;
        }
        this.coin.text = Mathf.FloorToInt(this.coinNum).ToString();
        this.exp.text = this.expNum.ToString();
        this.time.text = Language.GetValue("HOURS", this.timeNum.ToString(), string.Empty);
    }

    /// <summary>
    /// Returns the count of the first lastSet entry with this name, or 0 if none matches.
    /// </summary>
    public int inSlotCount(string itemName)
    {
        for (int i = 0; i < this.myEntity.lastSet.Count; i++)
        {
            if (this.myEntity.lastSet[i].typeName == itemName)
            {
                return this.myEntity.lastSet[i].count;
            }
        }
        return 0;
    }

    /// <summary>
    /// True when each of the first workNum places has an ID. A workNum of 0 is always ready.
    /// </summary>
    public bool isReady()
    {
        for (int i = 0; i < this.myEntity.workNum; i++)
        {
            if (this.myEntity.workerIDs[i] == string.Empty)
            {
                return false;
            }
        }
        return true;
    }

    public int workersNeeded()
    {
        int needed = 0;
        for (int i = 0; i < this.myEntity.workNum; i++)
        {
            if (this.myEntity.workerIDs[i] == string.Empty)
            {
                needed++;
            }
        }
        return needed;
    }

    public GameObject getShop()
    {
        if (this.myEntity != null)
        {
            return this.myEntity.gameObject;
        }
        return null;
    }

    private ItemPrice getSlot(string itemName, bool lookupOnly)
    {
        for (int i = 0; i < this.myEntity.lastSet.Count; i++)
        {
            if (itemName == this.myEntity.lastSet[i].typeName)
            {
                return this.myEntity.lastSet[i];
            }
        }
        // lookupOnly is true for removing, so removing never creates a slot. New slots stop once
        // more than five are in use.
        if (lookupOnly || (this.myEntity.lastSet.Count > 5))
        {
            return null;
        }
        // A new entry starts at count 0. If addToSell then finds no stock, the recount that
        // follows removes the entry again.
        this.myEntity.lastSet.Add(new ItemPrice(itemName, 0));
        return this.myEntity.lastSet[this.myEntity.lastSet.Count - 1];
    }

    public void addToSell(string itemName)
    {
        // timeNum comes from the last recount, so items can be added only while the sale is 15
        // hours or less. The amount added is min(mult, stock - count): with 7 in stock, 5 chosen
        // and mult 10, the count grows by 2 and never passes stock.
        if (this.timeNum <= 15)
        {
            ItemPrice slot = this.getSlot(itemName, false);
            if (slot != null)
            {
                int stock = PlayerItems.itemCount(itemName);
                if (stock > 0)
                {
                    slot.count += Mathf.Min(this.InStore.mult, stock - slot.count);
                }
                Traning.changeState(EnableAction.TOWNSHOP_ADD, null);
                this.storeRecount();
            }
        }
    }

    public void removeFromSell(string itemName)
    {
        // When the count is not above mult, the whole entry is dropped, so a count never reaches
        // zero or below through this method.
        if (Traning.isEnabled(EnableAction.SHOP_REMOVE, string.Empty))
        {
            ItemPrice slot = this.getSlot(itemName, true);
            if (slot != null)
            {
                if (slot.count > this.InStore.mult)
                {
                    slot.count -= this.InStore.mult;
                }
                else
                {
                    this.myEntity.lastSet.Remove(slot);
                }
                this.storeRecount();
            }
        }
    }

    /// <summary>
    /// Needs at least one chosen item. The recount runs first so quantities match current stock
    /// before anything is taken from inventory.
    /// </summary>
    public void doIt(QuestType newQuest)
    {
        if (this.myEntity.lastSet.Count >= 1)
        {
            this.storeRecount();
            if (GUID.instance.Car.carState == carStateEnum.IDLE)
            {
                // The items removed from inventory are the ones listed in newQuest, not the ones
                // read from lastSet.
                using (List<QuestItem>.Enumerator enumerator = newQuest.requiredItems.GetEnumerator())
                {
                    QuestItem current;
                    while (enumerator.MoveNext())
                    {
                        current = enumerator.Current;
                        PlayerItems.RemoveItem(current.itemName, current.count, base.gameObject, "townShopStart");
                    }
                }
                // The timer is set in seconds from the hours; 6 hours gives 21600.
                this.myEntity.GetStateByName("recipe_1").timer = this.timeNum * 3600;
                this.myEntity.ChangeState("recipe_1");
                this.myEntity.currentQuest = newQuest;
                Sections.changed = true;
                Traning.changeState(EnableAction.TOWNSHOP_SELL, null);
                GUID.instance.Car.setQuest(newQuest, carDestEnum.SHOP_PRODUCT);
            }
            else
            {
                // While the car is busy nothing is started. The window closes and the camera
                // targets the car instead.
                this.visible = false;
                IsoCameraMove.SetTarget(GUID.instance.Car.gameObject, false, false);
            }
        }
    }

    /// <summary>
    /// Builds its requirements from lastSet and its rewards from the last recount's coinNum
    /// (floored) and expNum. Returns null when no building is set.
    /// </summary>
    public QuestType getQuest()
    {
        if (this.myEntity == null)
        {
            return null;
        }
        QuestType quest = new QuestType(string.Empty, this.myEntity.name);
        for (int i = 0; i < this.myEntity.lastSet.Count; i++)
        {
            quest.requiredItems.Add(new QuestItem(this.myEntity.lastSet[i].typeName, this.myEntity.lastSet[i].count));
        }
        quest.rewardItems.Add(new QuestItem("coin", Mathf.FloorToInt(this.coinNum)));
        quest.rewardItems.Add(new QuestItem("experience", this.expNum));
        return quest;
    }

    private void OnShow()
    {
        Traning.changeState(EnableAction.TOWNSHOP_SHOW, null);
    }

    /// <summary>
    /// Pairs with the Control.Disable call made when the window is shown.
    /// </summary>
    private void OnHide()
    {
        base.gameObject.SetActive(false);
        Control.Enable();
    }

    /// <summary>
    /// Fills only the first vacant place. A full shop ignores the call.
    /// </summary>
    public void addWorker(Friend friend)
    {
        if (!this.isReady())
        {
            Traning.changeState(EnableAction.TOWNSHOP_ADDWORKER, null);
            for (int i = 0; i < this.myEntity.workNum; i++)
            {
                if (this.myEntity.workerIDs[i] == string.Empty)
                {
                    // The analytics call is wrapped so that a logging failure does not stop the
                    // assignment.
                    try
                    {
                        MimeniaFlurry.log("Social - Assign Friend", MimeniaFlurry.str("Building ID", base.name) + MimeniaFlurry.userCoins() + MimeniaFlurry.userRubies() + MimeniaFlurry.totalTime() + MimeniaFlurry.levTime());
                    }
                    catch
                    {
                        Debug.LogError("error log assign friend");
                    }
                    // A friend already working elsewhere costs 25 rubies per existing job, so a
                    // friend with works 2 costs 50 rubies.
                    if (friend.works > 0)
                    {
                        PlayerItems.RemoveItem("ruby", friend.works * 0x19, base.gameObject, "add worker");
                    }
                    this.myEntity.workerIDs[i] = friend.FBid;
                    friend.works++;
                    Sections.changed = true;
                    break;
                }
            }
            // After prepare redraws the slots, a full staff leads to
            // GUID.instance.callFriends(false); otherwise the friends list is initialised again.
            this.prepare();
            if (this.isReady())
            {
                GUID.instance.callFriends(false);
            }
            else
            {
                GUID.instance.friendsMenu.friendsContainer.init();
            }
        }
    }

    /// <summary>
    /// Calls setFull(null) on each shown, non-empty worker slot. The building's workerIDs are left
    /// unchanged.
    /// </summary>
    public void resetWorkers()
    {
        for (int i = 0; i < this.SocialItems.Length; i++)
        {
            if (this.SocialItems[i].gameObject.activeSelf && !this.SocialItems[i].empty)
                this.SocialItems[i].setFull(null);
        }
    }
}

public class shopWindowClose : MonoBehaviour
{
	public shopWindowClose()
	{
    }

    /// <summary>
    /// Closes the shop window and calls GUID.instance.callFriends(false), but only when the
    /// training step allows closing.
    /// </summary>
    private void OnClick()
    {
        if (Traning.isEnabled(EnableAction.TOWNSHOP_CLOSE, string.Empty))
        {
            TownShop.instance.visible = false;
            GUID.instance.callFriends(false);
        }
    }
}
