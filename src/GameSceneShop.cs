using UnityEngine;

// The shop, storage, bank and special-offer windows, built in code: each an inactive child of the GUID
// object, with the bank's "+" buttons on the HUD's money and the offers' windows linked to their rows.
// Made after the GUI and the managers (SpecialOffer) exist, before the start-up load.
public static partial class GameScene
{
	// The shop table's pages, one tab each (Resources/shop.txt).
	static readonly string[] shopPages = { "FARM", "ANIMAL", "CRAFT", "DECOR" };
	// The storage's category tabs.
	static readonly ItemCategory[] storePages = { ItemCategory.PRODUCT, ItemCategory.SEED, ItemCategory.TOOL };

	static void BuildShop()
	{
		GUID guid = GUID.instance;
		Transform g = guid.transform;
		UIRoot root = UIRoot.list[0];
		float W = Screen.width * root.pixelSizeAdjustment;
		float H = Screen.height * root.pixelSizeAdjustment;
		Vector3 centre = new Vector3(W / 2f, -H / 2f, 0f);

		guid.shopObject = ShopObject(g, W);
		guid.storeObject = StoreObject(g, centre).gameObject;
		guid.storeInc = StoreIncObject(g, centre);
		guid.Bank = BankObject(g, centre);

		// The "+" next to the coins and the rubies opens the bank on that tab.
		GUIMoneyRuby money = guid.GetComponentInChildren<GUIMoneyRuby>();
		BankOpener coins = GuiButton<BankOpener>("BuyCoins", money.transform, new Vector3(100f, 0f, 0f), null);
		coins.RubyCoin = false;
		Sprite("Icon", coins.transform, "plus");
		BankOpener rubies = GuiButton<BankOpener>("BuyRubies", money.transform, new Vector3(250f, 0f, 0f), null);
		Sprite("Icon", rubies.transform, "plus");

		SpecWindow offerWindow = SpecWindowObject(g, centre);
		foreach (offerType offer in SpecialOffer.instance.offers)
			offer.window = offerWindow;
	}

	// A tab: its handler first, the tab look, the "Background" the look raises, a caption.
	static GameObject Tab<T>(string name, Transform parent, Vector3 position) where T : Component
	{
		GameObject tab = GuiButton(name, parent, new Vector3(160f, 80f, 1f));
		tab.transform.localPosition = position;
		Add<T>(tab);
		UISlicedSprite back = Make<UISlicedSprite>("Background", tab.transform);
		back.spriteName = "tab_back";
		back.gameObject.SetActive(true);
		return tab;
	}

	// The building shop: it slides in from the right (Shop.visible tweens it to the origin) with its page
	// tabs and the rows of the page, which are dragged onto the farm to buy.
	static Shop ShopObject(Transform parent, float W)
	{
		Shop shop = Make<Shop>("Shop", parent);
		shop.currentPage = string.Empty;
		shop.label = Label("Title", shop.transform, "");
		shop.label.transform.localPosition = new Vector3(W - 250f, -40f, 0f);

		GameObject tabs = Make("Tabs", shop.transform);
		tabs.transform.localPosition = new Vector3(W - 560f, -120f, 0f);
		for (int i = 0; i < shopPages.Length; i++)
		{
			GameObject tab = Tab<ShopTab>(shopPages[i], tabs.transform, new Vector3(0f, -i * 100f, 0f));
			tab.GetComponent<ShopTab>().pageName = shopPages[i];
			Add<ButtonTween>(tab);
			Label("Label", tab.transform, shopPages[i]);
			tab.SetActive(true);
		}
		tabs.SetActive(true);

		// Rows stack down from y 625 (Shop.changePage): the first row sits just under the title.
		UIPanel panel = Make<UIPanel>("ItemsPanel", shop.transform);
		panel.transform.localPosition = new Vector3(W - 150f, -720f, 0f);
		shop.itemsPanel = Add<UIDraggablePanel>(panel.gameObject);
		panel.gameObject.SetActive(true);

		ShopItem row = Add<ShopItem>(GuiButton("ShopItem", Templates, new Vector3(440f, 220f, 1f)));
		row.bg = Sprite("Background", row.transform, "shop_item_back");
		row.icon = Sprite("Icon", row.transform, "");
		row.nameLabel = Label("Name", row.transform, "");
		row.textLabel = Label("Text", row.transform, "");
		row.countLabel = Label("Count", row.transform, "");
		row.coin = Sprite("CoinIcon", row.transform, "coin");
		row.priceLabel = Label("Price", row.transform, "");
		row.gameObject.SetActive(true);
		shop.ItemPrefab = row.gameObject;
		return shop;
	}

	// How full the storage is: the arrow moves from min to max.
	static StoreProgressBar StoreProgress(Transform parent)
	{
		StoreProgressBar bar = Make<StoreProgressBar>("Progress", parent);
		bar.transform.localPosition = new Vector3(-200f, 200f, 0f);
		bar.min = 0f;
		bar.max = 400f;
		bar.Arrow = Sprite("Arrow", bar.transform, "store_arrow").gameObject;
		bar.gameObject.SetActive(true);
		return bar;
	}

	// The storage: the goods of one category at a time, how full it is, the upgrade and close buttons.
	static Store StoreObject(Transform parent, Vector3 centre)
	{
		Store store = Window<Store>("Store", parent, centre);
		store.storeLabel = Label("Title", store.transform, "");
		store.storeProgress = StoreProgress(store.transform);
		for (int i = 0; i < storePages.Length; i++)
		{
			GameObject tab = Tab<StoreTab>(storePages[i].ToString(), store.transform, new Vector3(-450f, 150f - i * 100f, 0f));
			tab.GetComponent<StoreTab>().pageName = storePages[i];
			Add<StoreButtonTween>(tab);
			tab.SetActive(true);
		}

		UIPanel panel = Make<UIPanel>("Items", store.transform);
		panel.clipRange = new Vector4(0f, 0f, 800f, 400f);
		UIGrid grid = Make<UIGrid>("Grid", panel.transform);
		grid.transform.localPosition = new Vector3(-300f, 100f, 0f);
		grid.maxPerLine = 4;
		grid.gameObject.SetActive(true);
		panel.gameObject.SetActive(true);
		store.itemsPanel = panel.gameObject;

		GameObject item = Make("StoreItem", Templates);
		Add<StoreItem>(item);
		Sprite("Icon", item.transform, "");
		Label("countLabel", item.transform, "");
		item.SetActive(true);
		store.itemPrefab = item;

		store.upLabel = GuiButtonLabel<UpgradeButton>("UpgradeButton", store.transform, new Vector3(0f, -250f, 0f));
		GuiButton<CloseButton>("CloseButton", store.transform, new Vector3(450f, 250f, 0f), "X");
		Add<StoreTween>(store.gameObject);
		return store;
	}

	// The storage upgrade: the materials it needs (each bought for rubies when short), the new capacity.
	static StoreInc StoreIncObject(Transform parent, Vector3 centre)
	{
		StoreInc w = Window<StoreInc>("StoreUpgrade", parent, centre);
		w.upToLabel = Label("Title", w.transform, "");
		w.capacityLabel = Label("Capacity", w.transform, "");
		w.comment = Label("Text", w.transform, "");
		w.storeProgress = StoreProgress(w.transform);

		IncItem item = Make<IncItem>("Material", Templates);
		item.sprite = Sprite("Icon", item.transform, "");
		item.label = Label("Count", item.transform, "");
		item.okIcon = Sprite("Ok", item.transform, "ico_but_ok");
		item.ruby = GuiButton<RubyButton>("BuyButton", item.transform, new Vector3(0f, -120f, 0f), null);
		item.ruby.priceLabel = Label("Price", item.ruby.transform, "");
		Sprite("RubyIcon", item.ruby.transform, "ruby");
		item.gameObject.SetActive(true);
		IncItemsContainer items = Make<IncItemsContainer>("Materials", w.transform);
		items.IncItemPrefab = item;
		items.gameObject.SetActive(true);
		w.IncItems = items;

		GuiButton<UpIncButton>("UpgradeButton", w.transform, new Vector3(0f, -250f, 0f), "OK");
		GuiButton<CloseIncButton>("CloseButton", w.transform, new Vector3(450f, 250f, 0f), "X");
		Add<StoreTween>(w.gameObject);
		return w;
	}

	static BankBonus BankBonusTemplate()
	{
		BankBonus bonus = Make<BankBonus>("Bonus", Templates);
		bonus.sprite = Sprite("Icon", bonus.transform, "");
		bonus.label = Label("Count", bonus.transform, "");
		bonus.gameObject.SetActive(true);
		return bonus;
	}

	// A good sold for money: a tap buys it through the store's billing.
	static BankItem BankItemObject(string name, Transform parent, BankBonus bonus)
	{
		BankItem item = Add<BankItem>(GuiButton(name, parent, new Vector3(260f, 400f, 1f)));
		item.currency = Sprite("Icon", item.transform, "");
		item.count = Label("Count", item.transform, "");
		item.sticker = Sprite("Sticker", item.transform, "");
		item.BonusLabel = Label("Bonus", item.transform, "");
		item.price = Label("Price", item.transform, "");
		item.bonusPrefab = bonus;
		return item;
	}

	// The bank: a coin and a ruby tab, six goods of the open tab.
	static BankWindow BankObject(Transform parent, Vector3 centre)
	{
		BankWindow bank = Window<BankWindow>("Bank", parent, centre);
		bank.title = Label("Title", bank.transform, "");

		GameObject tabs = Make("Tabs", bank.transform);
		tabs.transform.localPosition = new Vector3(-450f, 150f, 0f);
		GameObject coinTab = Tab<BankOpener>("CoinTab", tabs.transform, Vector3.zero);
		coinTab.GetComponent<BankOpener>().RubyCoin = false;
		bank.coinTab = Add<StoreButtonTween>(coinTab);
		coinTab.SetActive(true);
		GameObject rubyTab = Tab<BankOpener>("RubyTab", tabs.transform, new Vector3(0f, -100f, 0f));
		bank.rubyTab = Add<StoreButtonTween>(rubyTab);
		rubyTab.SetActive(true);
		tabs.SetActive(true);

		BankBonus bonus = BankBonusTemplate();
		BankItemsContainer items = Make<BankItemsContainer>("Items", bank.transform);
		items.transform.localPosition = new Vector3(-725f, 0f, 0f);
		items.itemPrefab = BankItemObject("Pack", Templates, bonus);
		items.itemPrefab.gameObject.SetActive(true);
		items.BankItems = new BankItem[6];
		for (int i = 0; i < items.BankItems.Length; i++)
		{
			items.BankItems[i] = BankItemObject("Pack" + (i + 1), items.transform, bonus);
			items.BankItems[i].transform.localPosition = new Vector3(i * 290f, 0f, 0f);
		}
		items.gameObject.SetActive(true);
		bank.Items = items;

		// Rubies for the offers of the offer wall.
		GuiButton<TapJoyClick>("OfferWallButton", bank.transform, new Vector3(-450f, -250f, 0f), Language.GetValue("OFFER_WALL"));
		GuiButton<BankCloser>("CloseButton", bank.transform, new Vector3(450f, 250f, 0f), "X");
		Add<StoreTween>(bank.gameObject);
		return bank;
	}

	// An offer's window (its name carries its number, SpecialOffer.getWindow): the offer's good, the
	// time left, a close button.
	static SpecWindow SpecWindowObject(Transform parent, Vector3 centre)
	{
		SpecWindow w = Window<SpecWindow>("SpecWindow1", parent, centre);
		w.title = Label("Title", w.transform, "");
		w.limiTime = Label("LimitedTime", w.transform, "");
		w.fillBg = Make<UISlicedSprite>("TimeBack", w.transform);
		w.fillBg.spriteName = "timer_back";
		w.fillBg.transform.localScale = new Vector3(300f, 30f, 1f);
		w.fillBg.gameObject.SetActive(true);
		w.filler = Make<UISlicedSprite>("TimeFill", w.transform);
		w.filler.spriteName = "timer_fill";
		w.filler.transform.localScale = new Vector3(286f, 30f, 1f);
		w.filler.gameObject.SetActive(true);
		w.timeLabel = Label("Time", w.transform, "");

		SpecialItem item = Add<SpecialItem>(GuiButton("Pack", w.transform, new Vector3(600f, 300f, 1f)));
		item.currency = Sprite("Icon", item.transform, "");
		item.count = Label("Count", item.transform, "");
		item.plus = Sprite("Plus", item.transform, "plus");
		item.currency2 = Sprite("Icon2", item.transform, "");
		item.count2 = Label("Count2", item.transform, "");
		item.BonusLabel = Label("Bonus", item.transform, "");
		item.exPrice = Label("OldPrice", item.transform, "");
		item.price = Label("Price", item.transform, "");
		w.item1 = item;

		GuiButton<SpecCloser>("CloseButton", w.transform, new Vector3(450f, 250f, 0f), "X");
		return w;
	}
}
