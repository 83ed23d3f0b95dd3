/*
 * Acts as a central switchboard for the game's UI windows, holding scene references to each window
 * and opening or closing them on request. Most open methods first check `Traning.isEnabled` for
 * the matching action, often call `Control.instance.closeAllInterfaces`, and call
 * `Control.Disable`; the matching close method calls `Control.Enable`. `Awake` publishes
 * `instance`, `Hint` and `SeedMenu` as statics and gathers widgets from the first button groups.
 * Those widgets are faded by `HideButtons`/`ShowButtons`, while `LockButtons`/`UnlockButtons`
 * toggle colliders per group. Callers must not use the statics before `Awake` has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GUID : MonoBehaviour
{
	public Shop shopObject;
	public GameObject storeObject;
	public DragButton ShopButton;
	public Board boardObject;
	public UIFilledSprite BgFill;
	public DropContainer DropContainer;
	public Hint HintObject;
	public SeedMenuContainer SeedMenuObject;
    public EntityCar Car;
    public StoreInc storeInc;
    public NAWindow naw;
    public QuestWindow questWindow;
    public LUWindow LevelUpWindow;
    public BankWindow Bank;
    public RepairWindow repairWindow;
    public TerrainBuyWindow buyTerrWND;
    public SettingsWindow settingsWindow;
    public TownShop townShopWindow;
    public FriendsMenu friendsMenu;
    public TraningWindow traningWindow;
    public FriendsDragButton friendsButton;
    public StoryWindow storyWind;
    public LastSeed LSWindow;
    public QuestList facedQList;
    public RateWindow rateWnd;
	public PresentWindow presents;
    public DailyBonus bonusWindow;
    public CasinoWindow casinoWindow;
    public WharfWindow wharfWindow;
    public WharfRewardWindow wharfRewardWindow;
    public MessageWindow messageWindow;
	/// <summary>
	/// Static copies of the inspector fields, assigned in `Awake`, so other code can reach them
	/// without a `GUID` reference; they stay null until then.
	/// </summary>
	public static Hint Hint;
	public static SeedMenuContainer SeedMenu;
    
	public GameObject [] GUIButtons;
	public GameObject videoButton;
	/// <summary>
	/// Number of leading `GUIButtons` groups that are faded and locked by
	/// `HideButtons`/`ShowButtons`; `GUIButtons` needs at least this many entries or `Awake`
	/// throws.
	/// </summary>
	private const int HideObjectsCount = 2;
	/// <summary>
	/// Filled once in `Awake`, so widgets added to those groups later are not faded.
	/// </summary>
	private List<UIWidget> HideWidgets;
	
	/// <summary>
	/// Starts at zero, so the first size check always differs from the real screen and broadcasts
	/// `OnResize`.
	/// </summary>
	private Vector2 lastScreenSize = Vector2.zero;
	
	private void FinishFadeVideoButton(UITweener tween)
	{
		videoButton.SetActive(false);
	}
	
	public void SwitchVideoButton(bool isEnable)
	{
	}
	
	private bool isBlackScreen;
	public bool blackScreen
	{
		get
		{
			return isBlackScreen;
		}
		
		set
		{
			// Setting the same value again returns early, so locking or unlocking runs only when
			// the state actually changes; true locks every group.
			if (value == isBlackScreen)
				return;
			
			isBlackScreen = value;
			
			if (value)
				LockButtons();
			else
				UnlockButtons();
		}
	}
	
	public static GameObject currentWindow
	{
		get { return sCurrentWindow; }
		set { sCurrentWindow = value; }
	}
	
	/// <summary>
	/// Static, so every `GUID` shares one current window; the property above only wraps it.
	/// </summary>
	private static GameObject sCurrentWindow;
	
	public static GUID instance;
	
	void Awake()
	{
		SeedMenu = SeedMenuObject;
		Hint = HintObject;
		HideWidgets = new List<UIWidget>();
		for (int i = 0; i < HideObjectsCount; ++i)
		{
			foreach (var cell in GUIButtons[i].GetComponentsInChildren<UIWidget>())
			{
				HideWidgets.Add(cell);
			}
		}
		instance = this;
	}

    public void openStory(StoryQuest quest)
    {
     // The story window opens only when training allows it, and other interfaces are closed before
     // `init`, so the new window is not layered over them.
     if(Traning.isEnabled(EnableAction.QUEST_OPEN))
        {
	        Control.instance.closeAllInterfaces();
	        storyWind.init(quest);
	        storyWind.visible = true;
	        Control.Disable();
	    }
    }
    public void closeStory()
    {
        storyWind.visible = false;
        Control.Enable();
	}

    public void doSendCar(QuestType pQuest)
    {
        // Each required item is taken from the player, with the car's object and "sendCar" passed
        // along, before the quest is assigned; training then advances past `CAR_SEND`.
        foreach(QuestItem Item in pQuest.requiredItems)
            PlayerItems.RemoveItem(Item.itemName, Item.count, Car.gameObject, "sendCar");

        Car.setQuest(pQuest, carDestEnum.SIMPLE);
        Traning.changeState(EnableAction.CAR_SEND);
    }

	public void OpenShop(string pPageName = "")
	{
		if (Traning.isEnabled(EnableAction.SHOP_OPEN))
		{
			// A press followed by a release on the shop button acts like a tap. The page switch is
			// skipped for the default empty name, so the shop opens on whatever page it last
			// showed.
			ShopButton.OnPress(true);
	        ShopButton.OnPress(false);
			
			if (pPageName != string.Empty)
			{
				Shop.instance.changePage(pPageName);
			}
		}
	}
	
	public void CloseShop()
	{
		ShopButton.ClosePanel();
	}
	
	public void OpenBoard()
	{
		boardObject.visible = true;
		Control.Disable();
	}
	
	public void CloseBoard()
	{
		boardObject.visible = false;
        Control.Enable();
	}
	
	public void ShowStore(bool vis)
	{
		if (Traning.isEnabled(EnableAction.STORE_OPEN))
		{
			// Training gates both showing and hiding the store, so while `STORE_OPEN` is disabled
			// this call changes nothing.
			Store hstore = storeObject.GetComponent("Store") as Store;
			hstore.visible = vis;
		}
	}
	
	public void ShowStoreInc()
	{
		// The store is hidden first, then every other interface is closed, so the store window is
		// the only one left open.
		ShowStore(false);
		Control.instance.closeAllInterfaces();
		Control.Disable();
		storeInc.visible = true;
	}
	
	public void HideStoreInc()
	{
		storeInc.visible = false;
		Control.Enable();
	}

    public void HideBank()
    {
        Bank.visible = false;
        Control.Enable();
    }

   public void ShowBank(string pItem, bool forceTab,string from)
    {
	    if(Traning.isEnabled(EnableAction.BANK_OPEN))
		{
		    // `from` is stored on the static `BankWindow.from`, so it is shared by every caller.
		    // Interfaces are closed only when the bank is not yet visible, so calling again while
		    // it is open just switches to the tab or goods for `pItem`.
		    BankWindow.from = from;
			Bank.item = pItem;
			if (!Bank.visible)
			{
				Control.instance.closeAllInterfaces();
				Bank.visible = true;
			}
			if (forceTab)
			{
				Bank.TabChange();
			}
			else
			{
				Bank.changeGoods();
			}	
		}
    }
	
	public void HideButtons()
	{
		int i = 0;
		int N = HideWidgets.Count;
		for (; i < N; ++i)
		{				
			// Each widget fades from alpha 1 to 0 over 0.5 s. Only the first `HideObjectsCount`
			// groups then lose their colliders, so the remaining groups stay clickable.
			TweenAlpha tw = TweenAlpha.Begin(HideWidgets[i].gameObject, 0.5f, 0.0f);
			tw.from = 1.0f;
		}
		LockButtons(HideObjectsCount);
	}
	
	public void closeNAW()
	{
        naw.visible = false;
	    Control.Enable();
	}

    public void lastSeed(List<string> names)
    {
        LSWindow.init(names);
        LSWindow.visible = true;
        Control.Disable();
    }
	public void lastSeed(List<string> names, EntityBase pEntity, string pState)
	{
		LSWindow.init(names, pEntity, pState);
        LSWindow.visible = true;
        Control.Disable();
	}
	
	public void closeLastSeed()
	{
		LSWindow.visible = false;
        Control.Enable();
	}
	
	public void openNAW()
	{
		naw.visible = true;
        Control.Disable();
	}
	
	public void notEnought(ItemPrice[] items, EntityBase es, string pState)
	{
		// The item, terrain and entity-type overloads close all interfaces before showing the
		// window. The single-entity, room and quest overloads leave the current window open
		// beneath it. Every overload calls `openNAW` before `init`.
		Control.instance.closeAllInterfaces();
		openNAW();
		naw.init(items, es, pState);
	}
	
	public void notEnought(closedTerrain terr)
	{
		Control.instance.closeAllInterfaces();
		openNAW();
		naw.init(terr);
	}
	
	public void notEnought(EntityBase ent)
	{
		openNAW();
		naw.init(ent);
	}
	
	public void notEnoughtRoom(EntityBase ent, EntityBase dockState)
	{
		openNAW();
		naw.initRoom(ent, dockState);
	}
	
	public void notEnought(string pName, int pCount, string from)
	{
		// Only "ruby" and "coin" are handled, opening the bank with its tab forced; any other name
		// is only logged.
		if(pName == "ruby" || pName == "coin")
		{
			ShowBank(pName, true, from);
		}
		else
		{
			Debug.Log("Not Enought not supported type " + pName);
		}
	}

    public IEnumerator notEnoughtDelay(string pName, int pCount, string from)
    {
        // Runs as a coroutine and must be started with `StartCoroutine`. It re-enables control,
        // waits 0.5 s, then opens the bank for any name without the ruby/coin check.
        Control.Enable();
        yield return new WaitForSeconds(0.5f);
        ShowBank(pName, true, from);
    }
	
	public void notEnought(EntityTypes pType)
	{
		Control.instance.closeAllInterfaces();
		openNAW();
		naw.init(pType);
	}
		
	public void notEnought(QuestType quest, bool type = false)
	{
		openNAW();
		naw.init(quest, type);
	}
	
	public void showMobQuest(EntityBase mob)
	{
		if (Traning.isEnabled(EnableAction.MOB_QUEST_OPEN))
		{
			Control.Disable();
			questWindow.init(mob);
			questWindow.visible = true;
		}
	}
	
	public void hideMobQuest()
	{
		questWindow.visible = false;
        Control.Enable();
	}
	
	public void sendMob()
	{	
		// Training is told about `MOB_SALE` before the quest runs. The entity is treated as an
		// `EntityMOB` if it has one, otherwise as an `EntityTourist`. Clearing `es` means a
		// repeated call only logs "no entity", but the window still closes and control is
		// re-enabled either way.
		Traning.changeState(EnableAction.MOB_SALE);
		if (questWindow.es)
		{
			EntityMOB cust =  questWindow.es.gameObject.GetComponent<EntityMOB>();
			if (cust !=null)
				cust.execQuest(false);
			else
				questWindow.es.gameObject.GetComponent<EntityTourist>().execQuest(false);
			
			questWindow.es = null;
		}
		else
		{
			Debug.Log("no entity");
		}
		
		questWindow.visible = false;
        Control.Enable();
	}
		
	public void showLevelUp()
	{
		// The quest list is hidden while the level-up window shows. `hideLevelUp` shows it again
		// only when `Traning.changeState` returns false.
		facedQList.gameObject.SetActive(false);
 		LevelUpWindow.visible = true;
	}
	
	public void hideLevelUp()
	{
		LevelUpWindow.visible = false;
        if (!Traning.changeState(EnableAction.LEVELUP_HIDE))
		    facedQList.gameObject.SetActive(true);
	}
	
	public void showTerrainWindow(closedTerrain terr)
	{
		if (Traning.isEnabled(EnableAction.TERRAIN_OPEN))
		{
			// Nothing opens for a terrain that is not for sale. If the player meets the level
			// requirement, `checkElders` chooses between the buy dialog and `NETerrs`; otherwise
			// the required level is shown, e.g. required 10 at player level 7 gives `NELevel(10)`.
			if (TheMap.instance.isForSale[terr.terrainNumber])
			{
				if (TheMap.terrLevels[terr.terrainNumber] <= Player.instance.level)
				{
					if (TheMap.instance.checkElders(terr.terrainNumber))
						buyTerrWND.init(terr);
					else
						buyTerrWND.NETerrs();
					
					buyTerrWND.visible = true;
				}
				else
				{
					buyTerrWND.NELevel(TheMap.terrLevels[terr.terrainNumber]);
					buyTerrWND.visible = true;
				}
			}
		}
    }

    public void showRateWindow()
    {
	    if(Traning.isEnabled(EnableAction.RATE_OPEN))
        {
	        // Other interfaces close even when the prompt is then skipped. The prompt appears only
	        // once, because the static `wasLikeReq` is set when it shows, and only at level 6 or
	        // higher with a loaded profile while online.
	        Control.instance.closeAllInterfaces();
	        if (Profile.loaded && Player.needLike && !RateWindow.wasLikeReq && Onliner.isOnline && Player.instance.level > 5)
	        {
				rateWnd.visible = true;
				RateWindow.wasLikeReq = true;
				rateWnd.init(Language.GetValue("RATE_TEXT"), Language.GetValue("RATE_OK"), Player.instance.DoRate);
	        }
        }
    }

    public void showLoadNetProfileWindow(System.Action pOkFunction, System.Action pCancelfunction)
    {
        // Reuses the rate window as a generic confirm dialog with caller-supplied OK and cancel
        // actions.
        rateWnd.visible = true;
        rateWnd.init(Language.GetValue("PROFILE_LOAD_TEXT"), Language.GetValue("LOAD"), pOkFunction, pCancelfunction);
    }
	
	public void hideRateWindow()
	{
		rateWnd.visible = false;
	}
	
	public void message(string pTitle, string pText, string goButtonText = "", string pLink = "")
	{
		// The terrain window serves as a general message box here; other interfaces are closed
		// before it shows.
		Game.Show = true;
		Control.instance.closeAllInterfaces();
		buyTerrWND.MSG(pTitle, pText, goButtonText, pLink);
		buyTerrWND.visible = true;
	}
	
	public void showTerrainWindow(int id)
	{
		if (Traning.isEnabled(EnableAction.TERRAIN_OPEN))
		{
			// Looks through all terrains for the first whose number matches `id`; if none matches,
			// nothing opens.
			foreach (closedTerrain terr in TheMap.instance.terrains)
				if (terr.terrainNumber == id)
			{
				showTerrainWindow(terr);
				return;
			}
		}
	}
	
	public void hideTerrainWindow(bool act)
	{
		// With `act` true the window's action runs before it hides; false just dismisses it.
		if (act)
			buyTerrWND.DoIt();
		
		buyTerrWND.visible = false;
	}

	public void showRepairWindow(EntityBase pEntity, string stateName)
	{
		// Players below level 5 get no window at all.
		if (Player.instance.level < 5)
			return;

		if (pEntity.myBuildingObject)
        {
			Section section = pEntity.myBuildingObject.GetComponent<Section>();
			// If the entity's building section has operation disabled, a level-requirement message
			// is shown in place of the repair window.
			if (section && !section.operationEnabled())
            {
				buyTerrWND.QuartLev(section.userLevel);
				buyTerrWND.visible = true;
				return;
			}
		}
		
		repairWindow.init(pEntity, stateName);
		repairWindow.visible = true;
	}

    public void DisabledYet(string pName, string pText)
    {
        buyTerrWND.DisabledYeld(pName, pText);
        buyTerrWND.visible = true;
    }
	
	public void blockWait(int level)
	{
		buyTerrWND.QuartLev(level);
		buyTerrWND.visible = true;
    }
	
	public void closedBuilding(int level)
	{
		buyTerrWND.BuildLev(level);
		buyTerrWND.visible = true;
    }
	
	public void hideRepairWindow()
	{
		repairWindow.visible = false;
	}

    public void ShowSettingsWindow(bool OnOff)
    {
        Control.instance.closeAllInterfaces();
        settingsWindow.visible = OnOff;
    }

    public void showTownShop(EntityShop pEntity)
    {
		Control.instance.closeAllInterfaces();
        townShopWindow.init(pEntity);
        townShopWindow.visible = true;
    }

    public void ShowInviteFriends()
    {
		Control.instance.closeAllInterfaces();
        // When friends are not ready or still loading from social, a message is shown; the invite
        // request goes out only after both checks pass.
        if (Friends.notReady)
            message(Language.GetValue("FRIEND_INVITION_TITLE"), Language.GetValue("NOT_ENOUGHT_FRIENDS"));
        else if (Friends.fromSocial)
            message(Language.GetValue("FRIEND_INVITION_TITLE"), Language.GetValue("FRIENDS_LOADING"));
        else
        {
			WrapperBase.instance.inviteFriends(string.Empty);
        }
    }

	public void showPresents()
	{
		Control.instance.closeAllInterfaces();
		presents.visible = true;
	}

	public void hidePresents()
	{
		presents.visible = false;
	}

    public void showDailyBonusWindow()
    {
        // Skipped for levels up to 3 and while training is active.
        if (Player.instance.level <= 3 || Traning.Active)
            return;

        System.DateTime dt = System.DateTime.Now;
        // Dates in the fixed-width yyyy-MM-dd form sort as strings in date order, so a positive
        // `CompareTo` means today comes after the stored last bonus day.
        if(dt.ToString("yyyy-MM-dd").CompareTo(Player.lastBonusDay) > 0 || Player.lastBonusDay == string.Empty)
        {
            string yestday = System.DateTime.Now.AddDays(-1.0).ToString("yyyy-MM-dd");
            // If the last bonus was not claimed yesterday, the consecutive-day counter restarts at
            // 0.
            if(yestday != Player.lastBonusDay)
                Player.BonusDayNo = 0;

            StartCoroutine(showBonus());
        }
    }
	
	IEnumerator showBonus()
	{
        //wait while any window is opened
        while (Control.instance.anyWindowOpened(false))
        {
            yield return new WaitForSeconds(0.5f);
        }

		bonusWindow.Visible = true;
		bonusWindow.init();
	}

    public void callFriends(bool OnOff = true)
    {
		if (Traning.isEnabled(EnableAction.FRIENDS_OPEN))
		{
		    // True taps the friends button to open its panel, false closes it; both need
		    // `FRIENDS_OPEN` enabled in training.
		    if (OnOff)
		    {        
		        friendsButton.OnPress(true);
		        friendsButton.OnPress(false);
		    }
		    else
		        friendsButton.doClosePanel();
		}
    }
	
	public void ShowButtons()
	{
		int i = 0;
		int N = HideWidgets.Count;
		for (; i < N; ++i)
		{
			TweenAlpha tw = TweenAlpha.Begin(HideWidgets[i].gameObject, 0.5f, 1.0f);
			tw.from = 0.0f;
		}
		UnlockButtons(HideObjectsCount);
	}
	
	public void LockButtons(int groupCount = 0)
	{
		// A count of 0 means all groups, so `blackScreen` locks every group while `HideButtons`
		// passes `HideObjectsCount`. `GetComponentsInChildren` without the inactive flag skips
		// inactive children, so their colliders keep their state.
		if (groupCount == 0)
			groupCount = GUIButtons.Length;
		
		for (int i = 0; i < groupCount; ++i)
		{
			foreach (Collider C in GUIButtons[i].GetComponentsInChildren<Collider>())
			{
				C.enabled = false;
			}
		}
	}
	
	public void UnlockButtons(int groupCount = 0)
	{
		if (groupCount == 0)
			groupCount = GUIButtons.Length;
		
		for (int i = 0; i < groupCount; ++i)
		{
			foreach (Collider C in GUIButtons[i].GetComponentsInChildren<Collider>())
			{
				C.enabled = true;
			}
		}
	}
	
	private void CheckScreenResized()
	{
		// `BroadcastMessage` sends `OnResize` to this object and all its children whenever the
		// size differs from the last recorded one, then the current size is stored for the next
		// check.
		if (lastScreenSize.x != Screen.width ||
			lastScreenSize.y != Screen.height)
		{
			BroadcastMessage("OnResize");
		}
		
		lastScreenSize.x = Screen.width;
		lastScreenSize.y = Screen.height;
	}
}
