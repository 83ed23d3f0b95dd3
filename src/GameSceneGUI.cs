/*
 * Builds the whole interface in code: a UI root scaled to the screen, a UI camera that only takes
 * events from the UI layer, and the GUID object that holds the HUD, the windows and the menus,
 * with Control made last. W and H are the screen's size in UI units, and centre is the screen's
 * middle in GUID space. Windows and menus are left inactive, and reusable rows go under Templates.
 * GuiButton makes every clickable widget: an object on LayerUI with a box collider, left inactive
 * so callers can add components before Awake runs. The seed menu is switched on and off once GUID
 * and the root are active, so its Awake has run before Control starts.
 */
using UnityEngine;

// The game's interface, built in code: the UI root with its camera, GUID with the HUD and the windows and
// menus that the start and the tutorial's first steps use, and Control. Positions are in UI units (one unit
// a screen pixel at the root's scale); GUID's origin is the top-left corner of the screen, y going down.
public static partial class GameScene
{
	/// <summary>
	/// Unity's built-in UI layer. GuiButton puts every button on it, and the UI camera's event mask
	/// below accepts only this layer.
	/// </summary>
	public const int LayerUI = 5;

	// Needs Camera.main (with IsoCameraZoom): Control is made last and reads it in Awake.
	static void BuildGUI()
	{
		UIRoot root = Make<UIRoot>("UIRoot", null);
		// Away from the map so that no ray meets both.
		root.transform.position = new Vector3(10000f, 0f, 0f);
		float size = 2f / root.activeHeight;
		root.transform.localScale = new Vector3(size, size, size);
		float adj = root.pixelSizeAdjustment;
		// The screen's pixels converted to UI units. With an adjustment of 0.5, a 1920×1080 screen
		// gives W 960 and H 540.
		float W = Screen.width * adj;
		float H = Screen.height * adj;

		Camera cam = Make<Camera>("UICamera", root.transform);
		cam.orthographicSize = 1f;
		cam.nearClipPlane = -10f;
		UICamera uiCam = Add<UICamera>(cam.gameObject);
		// A single-layer bitmask: 1 << 5 is 32.
		uiCam.eventReceiverMask = 1 << LayerUI;
		cam.gameObject.SetActive(true);

		GUID guid = Make<GUID>("GUID", root.transform);
		// The root's origin is the screen's middle, so moving GUID half a width left and half a
		// height up puts its origin at the top-left corner. With W 960 and H 540, GUID sits at
		// (-480, 270) and centre is (480, -270).
		guid.transform.localPosition = new Vector3(-W / 2f, H / 2f, 0f);
		Transform g = guid.transform;
		Vector3 centre = new Vector3(W / 2f, -H / 2f, 0f);

		// HUD
		GameObject hud = Make("HUD", g);
		GameObject leftBar = Make("LeftBar", hud.transform);
		GameObject rightBar = Make("RightBar", hud.transform);
		leftBar.SetActive(true);
		rightBar.SetActive(true);

		GUIMoneyRuby money = Make<GUIMoneyRuby>("Money", hud.transform);
		// Placed 300 units in from the right edge and 40 down from the top.
		money.transform.localPosition = new Vector3(W - 300f, -40f, 0f);
		UISprite coinIcon = Sprite("CoinIcon", money.transform, "coin");
		money.moneyLabel = Label("Coins", money.transform, "0");
		UISprite rubyIcon = Sprite("RubyIcon", money.transform, "ruby");
		rubyIcon.transform.localPosition = new Vector3(150f, 0f, 0f);
		money.RubyLabel = Label("Rubies", money.transform, "0");
		// The ruby label shares the ruby icon's x of 150, as the coin label shares the coin icon's
		// origin.
		money.RubyLabel.transform.localPosition = new Vector3(150f, 0f, 0f);
		money.gameObject.SetActive(true);

		ExpBar exp = Make<ExpBar>("Experience", hud.transform);
		exp.transform.localPosition = new Vector3(40f, -40f, 0f);
		UISprite mainStar = Sprite("MainStar", exp.transform, "experience");
		exp.Fill = Sprite("Fill", exp.transform, "exp_fill");
		exp.FillMinWidth = 20f;
		exp.FillMaxWitdh = 300f;
		exp.levelLabel = Label("Level", exp.transform, "1");
		exp.expLabel = Label("Experience", exp.transform, "");
		exp.gameObject.SetActive(true);

		// The shop tab rides on the panel the shop slides in with; the panel's x at start is the closed offset.
		GameObject shopPanel = Make("ShopPanel", hud.transform);
		// Every child of this panel moves with it, so when the panel is shifted the shop button is
		// shifted too.
		shopPanel.transform.localPosition = new Vector3(650f, 0f, 0f);
		GameObject shopButtonGO = GuiButton("ShopButton", shopPanel.transform, new Vector3(120f, 120f, 1f));
		// Inside the panel at x 650, this becomes screen x W - 80 and y -H + 80, which puts the
		// button's centre 80 units in from the bottom-right corner while the panel is at its start
		// position.
		shopButtonGO.transform.localPosition = new Vector3(W - 650f - 80f, -H + 80f, 0f);
		DragButton shopButton = Add<DragButton>(shopButtonGO);
		shopButton.sprite = Sprite("Icon", shopButtonGO.transform, "but_ico_shop");
		shopButtonGO.SetActive(true);
		shopPanel.SetActive(true);

		QuestList questList = Make<QuestList>("QuestList", leftBar.transform);
		questList.transform.localPosition = new Vector3(80f, -200f, 0f);
		questList.ItemPrefab = QuestListItemTemplate();
		questList.LostObject = Make("Lost", questList.transform);
		questList.lostLabel = Label("Count", questList.LostObject.transform, "0");
		questList.gameObject.SetActive(true);

		Specialbutton offer = Add<Specialbutton>(GuiButton("OfferButton", rightBar.transform, new Vector3(120f, 120f, 1f)));
		offer.transform.localPosition = new Vector3(W - 80f, -200f, 0f);
		offer.textLabel = Label("Text", offer.transform, "");
		offer.timeLabel = Label("Time", offer.transform, "");
		offer.timeBack = Sprite("TimeBack", offer.transform, "time_back");
		offer.gameObject.SetActive(true);

		HOContainerObject(hud.transform, W);

		DropContainer drop = Make<DropContainer>("Drops", hud.transform);
		drop.DropItemPrefab = Make<DropItem>("DropItem", Templates);
		drop.DropItemPrefab.Icon = Sprite("Icon", drop.DropItemPrefab.transform, "");
		drop.DropItemPrefab.Count = Label("Count", drop.DropItemPrefab.transform, "");
		drop.DropItemPrefab.gameObject.SetActive(true);
		// These are the same sprite objects built above for the HUD, not new ones.
		drop.MainStar = mainStar;
		drop.CoinIcon = coinIcon;
		drop.RubyIcon = rubyIcon;
		drop.gameObject.SetActive(true);

		// Active at start: each hides itself in Awake once its static instance is set.
		StoreIcon storeIcon = Make<StoreIcon>("StoreIcon", hud.transform);
		storeIcon.transform.localPosition = new Vector3(W - 80f, -H + 250f, 0f);
		Sprite("Icon", storeIcon.transform, "store");
		storeIcon.gameObject.SetActive(true);

		DragRotateBar rotateBar = Make<DragRotateBar>("DragRotateBar", hud.transform);
		// Four arrows named Arrow1 to Arrow4, all with the same sprite.
		rotateBar.Arrows = new UISprite[4];
		for (int i = 0; i < rotateBar.Arrows.Length; i++)
			rotateBar.Arrows[i] = Sprite("Arrow" + (i + 1), rotateBar.transform, "rotate_arrow");
		rotateBar.RotateButton = RotateButtonObject(rotateBar.transform);
		rotateBar.gameObject.SetActive(true);
		hud.SetActive(true);

		TArrow arrow = Make<TArrow>("TArrow", g);
		arrow.ArrowSprite = Sprite("Sprite", arrow.transform, "help_arrow_down");
		arrow.gameObject.SetActive(true);

		// Windows and menus: inactive until shown.
		guid.traningWindow = TraningWindowObject(g, centre);
		guid.HintObject = HintObject(g, centre);
		guid.SeedMenuObject = SeedMenuObject(g, centre);
		TaskMenu taskMenu = TaskMenuObject(g, centre);
		TimerBar timerBar = TimerBarObject(g, centre);
		// Found by name, so it relies on TimerBarObject naming its button "SpeedUp". With any
		// other name, Find returns null and this line throws.
		guid.traningWindow.SpeedBut = timerBar.transform.Find("SpeedUp").gameObject;
		guid.naw = NAWindowObject(g, centre);
		guid.LSWindow = LastSeedObject(g, centre);
		guid.buyTerrWND = TerrainBuyWindowObject(g, centre);
		guid.LevelUpWindow = LevelUpWindowObject(g, centre);
		guid.questWindow = QuestWindowObject(g, centre);
		guid.storyWind = StoryWindowObject(g, centre);

		guid.BgFill = Make<UIFilledSprite>("BgFill", g);
		guid.BgFill.spriteName = "bg_fill";
		guid.BgFill.transform.localPosition = centre;
		// Scaled to W × H and centred, so the fill covers the whole screen.
		guid.BgFill.transform.localScale = new Vector3(W, H, 1f);

		BuildTownGUI(guid, g, centre, W, H);
		guid.ShopButton = shopButton;
		guid.DropContainer = drop;
		guid.facedQList = questList;
		guid.GUIButtons = new GameObject[] { leftBar, rightBar };
		guid.gameObject.SetActive(true);
		root.gameObject.SetActive(true);

		// Hint.OnEnable reads SeedMenuContainer.instance, which the menu's Awake sets.
		guid.SeedMenuObject.gameObject.SetActive(true);
		guid.SeedMenuObject.gameObject.SetActive(false);

		Control control = Make<Control>("Control", null);
		// Control gets one layer mask for each kind of target: ground, clickables and child
		// clickables.
		control.groundMask = 1 << LayerGround;
		control.clickableMask = 1 << LayerClickable;
		control.childClickableMask = 1 << LayerChildClickable;
		control.plantMenu = guid.SeedMenuObject;
		control.taskMenu = taskMenu;
		control.timerBar = timerBar;
		control.gameObject.SetActive(true);
	}

	// An inactive object on the UI layer with a box collider, so that a touch finds it.
	static GameObject GuiButton(string name, Transform parent, Vector3 size)
	{
		// Left inactive, so components added by the caller are in place before their Awake runs.
		GameObject go = Make(name, parent);
		go.layer = LayerUI;
		Collider(go, size);
		return go;
	}

	// An active button with its handler and a label (none for a null text).
	static T GuiButton<T>(string name, Transform parent, Vector3 position, string text) where T : Component
	{
		// The collider is always 200×80, whatever the text.
		GameObject go = GuiButton(name, parent, new Vector3(200f, 80f, 1f));
		go.transform.localPosition = position;
		T handler = Add<T>(go);
		// Callers pass null for icon-only buttons, such as the speed-up and extend buttons, and
		// those get no "Label" child.
		if (text != null)
			Label("Label", go.transform, text);
		go.SetActive(true);
		return handler;
	}

	// The label of a new GuiButton<T> with an empty text.
	static UILabel GuiButtonLabel<T>(string name, Transform parent, Vector3 position) where T : Component
	{
		// Passes "" rather than null so the "Label" child exists. Find relies on the name "Label"
		// given in GuiButton<T>, and with a null text it would return null and GetComponent would
		// throw.
		return GuiButton<T>(name, parent, position, "").transform.Find("Label").GetComponent<UILabel>();
	}

	static QuestListItem QuestListItemTemplate()
	{
		// A template under Templates with a 200×200 touch area. QuestList gets it as ItemPrefab.
		QuestListItem item = Add<QuestListItem>(GuiButton("QuestItem", Templates, new Vector3(200f, 200f, 1f)));
		item.face = Sprite("Face", item.transform, "");
		item.done = Sprite("Done", item.transform, "");
		item.label = Label("New", item.transform, "NEW");
		item.bubble = Make<UIPanel>("Bubble", item.transform);
		item.text = Label("Text", item.bubble.transform, "");
		// The tween runs the bubble's alpha from fully opaque (1) to transparent (0).
		TweenAlpha fade = Add<TweenAlpha>(item.bubble.gameObject);
		fade.from = 1f;
		fade.to = 0f;
		item.gameObject.SetActive(true);
		return item;
	}

	static HOContainer HOContainerObject(Transform parent, float W)
	{
		HOContainer panel = Make<HOContainer>("HOContainer", parent);
		// Slots centres run from x 0 to x 550, so the row spans W/2 - 350 to W/2 + 250 and sits
		// roughly mid-screen.
		panel.transform.localPosition = new Vector3(W / 2f - 300f, -120f, 0f);
		// The round's result first, then one slot per item to find.
		panel.hoButtons = new HoButtonScript[6];
		for (int i = 0; i < panel.hoButtons.Length; i++)
		{
			// Index 0 is named "HOResult", and indices 1 to 5 are named "HOItem1" to "HOItem5".
			HoButtonScript b = Add<HoButtonScript>(GuiButton(i == 0 ? "HOResult" : "HOItem" + i, panel.transform, new Vector3(100f, 100f, 1f)));
			// Centres 110 apart with 100-wide colliders leave a 10-unit gap between slots.
			b.transform.localPosition = new Vector3(i * 110f, 0f, 0f);
			b.bgBtn = Sprite("Background", b.transform, "ho_button");
			b.item = Sprite("Item", b.transform, "");
			b.rubyIcon = Sprite("RubyIcon", b.transform, "ruby");
			b.rubyCnt = Label("Price", b.transform, "");
			b.okIcon = Sprite("Found", b.transform, "ico_but_ok");
			b.gameObject.SetActive(true);
			panel.hoButtons[i] = b;
		}
		return panel;
	}

	static TraningWindow TraningWindowObject(Transform parent, Vector3 centre)
	{
		TraningWindow w = Make<TraningWindow>("TraningWindow", parent);
		// Placed 200 units below the screen's middle.
		w.transform.localPosition = centre + new Vector3(0f, -200f, 0f);
		w.face = Sprite("Face", w.transform, "granny");
		w.UItext = Label("Text", w.transform, "");
		// Uses the plain GuiButton and adds ButtonClick by hand, so the label can be stored on the
		// window.
		GameObject ok = GuiButton("OkButton", w.transform, new Vector3(200f, 80f, 1f));
		ok.transform.localPosition = new Vector3(300f, -100f, 0f);
		Add<ButtonClick>(ok);
		w.UIbuttonText = Label("Label", ok.transform, "");
		ok.SetActive(true);
		w.Button = ok;
		return w;
	}

	static Hint HintObject(Transform parent, Vector3 centre)
	{
		Hint hint = Make<Hint>("Hint", parent);
		hint.transform.localPosition = centre + new Vector3(0f, 250f, 0f);
		hint.label = Label("Title", hint.transform, "");
		hint.count = Label("MakeFor", hint.transform, "");
		// Four requirement slots, 120 apart, in a row 80 below the title.
		hint.Items = new HintItem[4];
		for (int i = 0; i < hint.Items.Length; i++)
		{
			HintItem item = Make<HintItem>("Need" + (i + 1), hint.transform);
			item.transform.localPosition = new Vector3(i * 120f, -80f, 0f);
			item.sprite = Sprite("Icon", item.transform, "");
			item.reqCount = Label("Need", item.transform, "");
			item.count = Label("Have", item.transform, "");
			item.gameObject.SetActive(true);
			hint.Items[i] = item;
		}
		// The hint gets its tween but is left inactive.
		Add<HintTween>(hint.gameObject);
		return hint;
	}

	static SeedMenuContainer SeedMenuObject(Transform parent, Vector3 centre)
	{
		SeedMenuContainer menu = Make<SeedMenuContainer>("SeedMenu", parent);
		menu.transform.localPosition = centre + new Vector3(0f, -150f, 0f);
		menu.Background = Sprite("Background", menu.transform, "menu_back");
		menu.Arrow = Sprite("Arrow", menu.transform, "menu_arrow");
		GameObject items = Make("Items", menu.transform);
		// Active inside the inactive menu, so entries added under it appear as soon as the menu is
		// shown.
		items.SetActive(true);
		menu.ItemContainer = items.transform;

		NavBarContainer nav = Make<NavBarContainer>("NavBar", menu.transform);
		nav.Indicator = Sprite("Page", nav.transform, "page_selected");
		NavBarButton next = Add<NavBarButton>(GuiButton("NextPage", nav.transform, new Vector3(80f, 80f, 1f)));
		// The page button holds a reference back to its own menu.
		next.SeedMenu = menu;
		next.gameObject.SetActive(true);
		menu.NavBar = nav;

		// An entry: dragged onto the fields, so it carries its own collider.
		GameObject tpl = GuiButton("SeedItem", Templates, new Vector3(200f, 200f, 1f));
		GardenBedItem entry = Add<GardenBedItem>(tpl);
		entry.icon = Sprite("Icon", tpl.transform, "");
		entry.count = Label("Count", tpl.transform, "");
		tpl.SetActive(true);
		menu.itemPrefab = tpl;

		SeedMenuTween tween = Add<SeedMenuTween>(menu.gameObject);
		// The tween is given the arrow and the item container, the same transforms the menu holds.
		tween.Arrow = menu.Arrow.transform;
		tween.Container = items.transform;
		return menu;
	}

	/// <summary>
	/// Left inactive so each caller can add its own parts first. The "Sprite" child starts with no
	/// sprite name.
	/// </summary>
	static TaskItem TaskItemObject(string name, Transform parent)
	{
		TaskItem item = Make<TaskItem>(name, parent);
		Sprite("Back", item.transform, "task_slot");
		Sprite("Sprite", item.transform, "");
		item.x = Label("X", item.transform, "x");
		item.count = Label("Count", item.transform, "");
		return item;
	}

	static TaskMenu TaskMenuObject(Transform parent, Vector3 centre)
	{
		TaskMenu menu = Make<TaskMenu>("TaskMenu", parent);
		menu.transform.localPosition = centre + new Vector3(0f, 300f, 0f);
		menu.Background = Sprite("Background", menu.transform, "task_back").transform;
		menu.Label = Label("Title", menu.transform, "").transform;

		TaskItem main = TaskItemObject("Current", menu.transform);
		main.timeLabel = Label("Time", main.transform, "");
		// The speed-up button sits 120 below the current task. Its price and ruby icon are made as
		// its children, so they move and hide with it.
		main.speedUpButton = GuiButton<speedUpTaskClick>("SpeedUp", main.transform, new Vector3(0f, -120f, 0f), null).gameObject;
		main.gameObject.SetActive(true);
		menu.mainItem = main;
		menu.boostPrice = Label("Price", main.speedUpButton.transform, "");
		menu.rubyIcon = Sprite("RubyIcon", main.speedUpButton.transform, "ruby");

		TaskItemsContainer queue = Make<TaskItemsContainer>("Queue", menu.transform);
		queue.transform.localPosition = new Vector3(200f, 0f, 0f);
		// The queue's slot template goes under Templates, not under the menu.
		TaskItem slot = TaskItemObject("Slot", Templates);
		slot.gameObject.SetActive(true);
		queue.TaskItem = slot;
		// The next slot for rubies, in the cell after the last slot.
		RubyButton extend = GuiButton<RubyButton>("Extend", queue.transform, Vector3.zero, null);
		Sprite("Icon", extend.transform, "expand");
		extend.priceLabel = Label("Price", extend.transform, "");
		queue.ExtendButton = extend.transform;
		menu.extendButton = extend;
		queue.gameObject.SetActive(true);
		menu.TaskItems = queue;

		Add<TaskMenuTween>(menu.gameObject);
		return menu;
	}

	static TimerBar TimerBarObject(Transform parent, Vector3 centre)
	{
		TimerBar bar = Make<TimerBar>("TimerBar", parent);
		bar.transform.localPosition = centre + new Vector3(0f, 250f, 0f);
		bar.nameLabel = Label("Name", bar.transform, "");
		bar.Fill = Sprite("Fill", bar.transform, "timer_fill");
		// The fill's width bounds in UI units: 10 here, 400 at most, compared with 20 to 300 for
		// the experience bar.
		bar.FillMinWidth = 10f;
		bar.FillMaxWitdh = 400f;
		bar.timeLabel = Label("Time", bar.transform, "");
		GameObject speed = GuiButton<SpeedUpClick>("SpeedUp", bar.transform, new Vector3(300f, 0f, 0f), null).gameObject;
		bar.costLabel = Label("Price", speed.transform, "");
		bar.rubyIcon = Sprite("RubyIcon", speed.transform, "ruby");
		Add<TimeBarTween>(bar.gameObject);
		return bar;
	}

	static NAItemsContainer NAItems(Transform parent)
	{
		NAItemsContainer items = Make<NAItemsContainer>("Items", parent);
		// Each call makes its own NAItem template, so the NA window and the last-seed window do
		// not share one.
		NAItem tpl = Make<NAItem>("Item", Templates);
		tpl.sprite = Sprite("Icon", tpl.transform, "");
		tpl.label = Label("Count", tpl.transform, "");
		tpl.altLabel = Label("Text", tpl.transform, "");
		tpl.gameObject.SetActive(true);
		items.NAItemPrefab = tpl;
		items.gameObject.SetActive(true);
		return items;
	}

	static NAWindow NAWindowObject(Transform parent, Vector3 centre)
	{
		NAWindow w = Window<NAWindow>("NAWindow", parent, centre);
		w.label = Label("Title", w.transform, "");
		w.comment = Label("Text", w.transform, "");
		w.NAItems = NAItems(w.transform);
		// Passes "" so the button has a "Label" child, which the next lines read as butLabel.
		w.buyButton = GuiButton<RubyButton>("BuyButton", w.transform, new Vector3(0f, -200f, 0f), "");
		w.buyButton.priceLabel = Label("Price", w.buyButton.transform, "");
		w.butLabel = w.buyButton.transform.Find("Label").GetComponent<UILabel>();
		GuiButton<NAWClose>("CloseButton", w.transform, new Vector3(300f, 200f, 0f), "X");
		Add<NAWindowTween>(w.gameObject);
		return w;
	}

	static LastSeed LastSeedObject(Transform parent, Vector3 centre)
	{
		LastSeed w = Window<LastSeed>("LastSeedWindow", parent, centre);
		w.label = Label("Title", w.transform, "");
		w.text = Label("Text", w.transform, "");
		w.seeds = NAItems(w.transform);
		LSClose ok = GuiButton<LSClose>("OkButton", w.transform, new Vector3(-150f, -200f, 0f), "");
		// Only the OK button sets OkCancel here. The cancel button's LSClose is left as created.
		ok.OkCancel = true;
		w.okBut = ok.transform.Find("Label").GetComponent<UILabel>();
		w.cancelBut = GuiButtonLabel<LSClose>("CancelButton", w.transform, new Vector3(150f, -200f, 0f));
		return w;
	}

	static LUContainerPart LevelUpRow(string name, Transform parent, LUItem template, float y)
	{
		LUContainerPart row = Make<LUContainerPart>(name, parent);
		row.transform.localPosition = new Vector3(0f, y, 0f);
		// Both rows are given the same LUItem template, made once in LevelUpWindowObject.
		row.LUItemPrefab = template;
		row.gameObject.SetActive(true);
		return row;
	}

	static LUWindow LevelUpWindowObject(Transform parent, Vector3 centre)
	{
		LUWindow w = Window<LUWindow>("LevelUpWindow", parent, centre);
		w.congrats = Label("Congrats", w.transform, "");
		w.levelName = Label("Level", w.transform, "");
		w.reward = Label("Reward", w.transform, "");
		w.coinBonus = Label("Coins", w.transform, "");
		w.rubyBonus = Label("Rubies", w.transform, "");
		w.newstuff = Label("NewStuff", w.transform, "");

		LUItem item = Make<LUItem>("Item", Templates);
		item.sprite = Sprite("Icon", item.transform, "");
		item.info = Label("Count", item.transform, "");
		item.newSprite = Sprite("New", item.transform, "stiker_new");
		item.gameObject.SetActive(true);
		LUItemsContainer items = Make<LUItemsContainer>("Items", w.transform);
		items.Part1 = LevelUpRow("Row1", items.transform, item, 0f);
		// The second row sits 200 units under the first.
		items.Part2 = LevelUpRow("Row2", items.transform, item, -200f);
		items.gameObject.SetActive(true);
		w.cont = items;

		w.checker = Make<UICheckbox>("Share", w.transform);
		w.checker.checkSprite = Sprite("Check", w.checker.transform, "check");
		w.share = Label("Label", w.checker.transform, "");
		w.loginButton = Make("Login", w.transform);
		w.connect = Label("Label", w.loginButton.transform, "");
		w.close = GuiButtonLabel<LUPCloseButton>("CloseButton", w.transform, new Vector3(0f, -300f, 0f));
		return w;
	}

	// What a visitor (a mob or a tourist) asks for; its tweener sends OnShow, which the tutorial waits for.
	static QuestWindow QuestWindowObject(Transform parent, Vector3 centre)
	{
		QuestWindow w = Window<QuestWindow>("QuestWindow", parent, centre);
		w.face = Sprite("Face", w.transform, "");
		w.dialogName = Label("Name", w.transform, "");
		w.dialogText = Label("Text", w.transform, "");
		w.good = Sprite("Item", w.transform, "");
		w.reqCount = Label("Need", w.transform, "");
		w.count = Label("Have", w.transform, "");
		w.reward = Label("Reward", w.transform, "");
		// The tourists' countdown: its group is shown for tourists only.
		GameObject timer = Make("Timer", w.transform);
		w.fill = Sprite("Fill", timer.transform, "timer_fill");
		w.fillMinWidth = 10f;
		w.fillMaxWitdh = 400f;
		w.timeName = Label("Title", timer.transform, "");
		w.timeLabel = Label("Time", timer.transform, "");
		w.butSell = GuiButtonLabel<confirmButtonMob>("SellButton", w.transform, new Vector3(-200f, -200f, 0f));
		w.butWait = GuiButtonLabel<closeButtonMob>("WaitButton", w.transform, new Vector3(0f, -200f, 0f));
		w.butRej = GuiButtonLabel<cancelButtonMob>("RejectButton", w.transform, new Vector3(200f, -200f, 0f));
		Add<QuestWindowTween>(w.gameObject);
		return w;
	}

	// The territory purchase window, which is also the game's message box.
	static TerrainBuyWindow TerrainBuyWindowObject(Transform parent, Vector3 centre)
	{
		TerrainBuyWindow w = Window<TerrainBuyWindow>("MessageBox", parent, centre);
		w.label = Label("Title", w.transform, "");
		w.text = Label("Text", w.transform, "");
		// The coin sprite sits inside its own wrapper object, which is what the window stores as
		// its icon.
		w.icon = Make("CoinIcon", w.transform);
		Sprite("Icon", w.icon.transform, "coin");
		w.icon.SetActive(true);
		w.price = Label("Price", w.transform, "");
		w.buttonLabel = GuiButtonLabel<CTOkBTN>("OkButton", w.transform, new Vector3(0f, -200f, 0f));
		GuiButton<CTCloseBTN>("CloseButton", w.transform, new Vector3(300f, 200f, 0f), "X");
		return w;
	}
}
