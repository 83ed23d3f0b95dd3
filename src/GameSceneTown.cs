/*
 * Builds the town from Resources/town.json and the town's windows, all in code. BuildTown makes
 * each Section with its entities, then turns each listed car way into path points placed beside
 * the car and appends those ways to the car's existing ones, so the car must already exist.
 * BuildTownGUI makes the trade, repair and friends windows, stores them on GUID, and hangs the
 * friends tab on a panel under the HUD. Row prefabs for goods, materials and friends are built
 * under Templates and handed to their containers.
 */
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

// The town and the friends, built in code: the Sections with their town shops and the car's ways to them
// (data in Resources/town.json), the town shop's trade window, the repair window, the friends tab and the
// friends panel.
public static partial class GameScene
{
	// After the car: the shops' ways are added to its ways.
	static void BuildTown(Transform sections, EntityCar car)
	{
		TextAsset text = (TextAsset)Resources.Load("town", typeof(TextAsset));
		JsonElement data = JsonDocument.Parse(text.text).RootElement;
		foreach (JsonElement s in data.GetProperty("sections").EnumerateArray())
		{
			// sectionNumber is read twice, for the object name and for the field; a value of 3
			// gives Section3.
			Section section = Make<Section>("Section" + s.GetProperty("sectionNumber").GetInt32(), sections);
			section.sectionNumber = s.GetProperty("sectionNumber").GetInt32();
			section.userLevel = s.GetProperty("userLevel").GetInt32();
			foreach (JsonElement e in s.GetProperty("entities").EnumerateArray())
			{
				EntityBase entity = Entity(e, section.transform);
				// Entity parents the entity to the section, then the JSON position is applied in
				// world space, not relative to the section.
				entity.transform.position = (Vector3)Value(typeof(Vector3), e.GetProperty("position"));
			}
			section.gameObject.SetActive(true);
		}

		// A way's points are siblings of the car; the last one brings it back where it stands.
		List<carWay> ways = new List<carWay>(car.ways);
		foreach (JsonElement w in data.GetProperty("carWays").EnumerateArray())
		{
			carWay way = new carWay();
			way.name = w.GetProperty("name").GetString();
			List<PathPoint> points = new List<PathPoint>();
			foreach (JsonElement p in w.GetProperty("points").EnumerateArray())
			{
				PathPoint point = new PathPoint();
				// Point names are the way's name plus a running index, so a way named shop gives
				// shop0, shop1, shop2 in order.
				point.name = way.name + points.Count;
				// Points go under the car's parent, making them the car's siblings; their world
				// positions are set next.
				point.point = Make(point.name, car.transform.parent);
				point.point.transform.position = (Vector3)Value(typeof(Vector3), p.GetProperty("position"));
				point.point.SetActive(true);
				JsonElement v;
				// tradePoint and pause are optional; when a key is absent the PathPoint keeps its
				// default.
				if (p.TryGetProperty("tradePoint", out v))
					point.tradePoint = v.GetBoolean();
				if (p.TryGetProperty("pause", out v))
					point.pause = v.GetSingle();
				points.Add(point);
			}
			way.points = points.ToArray();
			ways.Add(way);
		}
		// The car gets one array holding its earlier ways first, then the town ways in file order.
		car.ways = ways.ToArray();
		// Back from a shop the car honks (car.cs carCome).
		if (car.GetComponent<AudioSource>() == null)
			Add<AudioSource>(car.gameObject);
	}

	static void BuildTownGUI(GUID guid, Transform g, Vector3 centre, float W, float H)
	{
		guid.townShopWindow = TownShopObject(g, centre);
		guid.repairWindow = RepairWindowObject(g, centre);
		// The friends row sits centred at the bottom; with W 1280 and H 720 it lands at (640,
		// -600).
		guid.friendsMenu = FriendsMenuObject(g, new Vector3(W / 2f, -H + 120f, 0f));

		// The friends tab rides on its panel like the shop's tab; the panel's x at start is the closed offset.
		GameObject panel = Make("FriendsPanel", g.Find("HUD"));
		panel.transform.localPosition = new Vector3(400f, 0f, 0f);
		GameObject tab = GuiButton("FriendsButton", panel.transform, new Vector3(120f, 120f, 1f));
		// The panel's 400 offset plus the tab's W - 480 puts the tab at W - 80 in the HUD; with W
		// 1280 that is 1200.
		tab.transform.localPosition = new Vector3(W - 400f - 80f, -H + 400f, 0f);
		Add<ButtonFriends>(tab);
		// The tab carries both a click handler and a drag handler, and GUID keeps the drag one.
		guid.friendsButton = Add<FriendsDragButton>(tab);
		Sprite("Icon", tab.transform, "but_ico_friends");
		tab.SetActive(true);
		panel.SetActive(true);
	}

	static TownShop TownShopObject(Transform parent, Vector3 centre)
	{
		TownShop w = Window<TownShop>("TownShopWindow", parent, centre);
		w.shopName = Label("Title", w.transform, "");
		w.workerComment = Label("Workers", w.transform, "");

		w.SocialItems = new SocialItem[3];
		for (int i = 0; i < w.SocialItems.Length; i++)
		{
			SocialItem item = Add<SocialItem>(GuiButton("Worker" + (i + 1), w.transform, new Vector3(250f, 250f, 1f)));
			// Worker cards are 290 apart from -515, giving x of -515, -225 and 65.
			item.transform.localPosition = new Vector3(-515f + i * 290f, 208f, 0f);
			item.Name = Label("Name", item.transform, "");
			item.Face = Sprite("Face", item.transform, "");
			item.addButton = Sprite("Add", item.transform, "plus").gameObject;
			item.addLabel = Label("AddText", item.transform, "");
			SendToSoc gift = Add<SendToSoc>(GuiButton("GiftButton", item.transform, new Vector3(100f, 60f, 1f)));
			gift.transform.localPosition = new Vector3(0f, -100f, 0f);
			// Each gift button holds its own card, so a tap knows which worker it is for.
			gift.soc = item;
			gift.gameObject.SetActive(true);
			item.sendBut = gift.gameObject;
			item.waitIcon = Sprite("Wait", item.transform, "gift_wait").gameObject;
			item.waitTimerIcon = Sprite("WaitTimer", item.transform, "timer").gameObject;
			item.waitTimer = Label("WaitTime", item.transform, "");
			item.gameObject.SetActive(true);
			w.SocialItems[i] = item;
		}

		// The sale: up to six slots (TownShop.getSlot), a tap takes a good back.
		SlotContainer slots = Make<SlotContainer>("Slots", w.transform);
		slots.transform.localPosition = new Vector3(-400f, -50f, 0f);
		slots.SlotItems = new Slot[6];
		for (int i = 0; i < slots.SlotItems.Length; i++)
		{
			Slot slot = Add<Slot>(GuiButton("Slot" + (i + 1), slots.transform, new Vector3(120f, 120f, 1f)));
			// Six slots in three columns 130 apart: slot index 4 gives column 1 and row 1, so
			// (130, -130).
			slot.transform.localPosition = new Vector3((i % 3) * 130f, -(i / 3) * 130f, 0f);
			slot.icon = Sprite("Icon", slot.transform, "");
			slot.num = Label("Count", slot.transform, "");
			slot.gameObject.SetActive(true);
			slots.SlotItems[i] = slot;
		}
		slots.gameObject.SetActive(true);
		w.TradeItems = slots;

		// The goods in store, each dragged to the left onto the sale.
		StoreShopItemsContainer goods = Make<StoreShopItemsContainer>("Goods", w.transform);
		goods.transform.localPosition = new Vector3(400f, 150f, 0f);
		goods.CellHeight = 130f;
		// The good is built once under Templates and given to the container as its prefab;
		// CellHeight 130 sets the row spacing.
		StoreShopItem good = Add<StoreShopItem>(GuiButton("Good", Templates, new Vector3(200f, 120f, 1f)));
		good.item = Sprite("Icon", good.transform, "");
		good.count = Label("Count", good.transform, "");
		good.gameObject.SetActive(true);
		goods.StoreShopItemPrefab = good;
		// The step label starts at x1 and sits between the two step buttons placed next.
		goods.multText = Label("Step", w.transform, "x1");
		goods.multText.transform.localPosition = new Vector3(600f, 220f, 0f);
		goods.gameObject.SetActive(true);
		w.InStore = goods;
		DragMultButs plus = GuiButton<DragMultButs>("StepUp", w.transform, new Vector3(680f, 220f, 0f), "+");
		plus.cont = goods;
		// Only the up button sets pm; the down button keeps the default and shares the same
		// container.
		plus.pm = true;
		GuiButton<DragMultButs>("StepDown", w.transform, new Vector3(520f, 220f, 0f), "-").cont = goods;

		w.time = Label("Time", w.transform, "");
		w.coin = Label("Coins", w.transform, "");
		w.exp = Label("Experience", w.transform, "");
		// GuiButtonLabel returns the button's label, so the window can change the start button's
		// text.
		w.butText = GuiButtonLabel<StartRecButton>("StartButton", w.transform, new Vector3(0f, -300f, 0f));
		GuiButton<shopWindowClose>("CloseButton", w.transform, new Vector3(700f, 350f, 0f), "X");
		Add<StoreTween>(w.gameObject);
		return w;
	}

	static RepairWindow RepairWindowObject(Transform parent, Vector3 centre)
	{
		RepairWindow w = Window<RepairWindow>("RepairWindow", parent, centre);
		w.Label = Label("Title", w.transform, "");
		w.info = Label("Info", w.transform, "");
		GameObject frame = Make("IconFrame", w.transform);
		w.buildingIconspr = Make<SpriteRenderer>("Icon", frame.transform);
		w.buildingIconspr.gameObject.SetActive(true);
		w.matText = Label("MaterialsTitle", w.transform, "");

		IncItemsContainer items = Make<IncItemsContainer>("Materials", w.transform);
		// One material row is built under Templates and given to the container as its prefab.
		IncItem item = Make<IncItem>("Material", Templates);
		item.sprite = Sprite("Icon", item.transform, "");
		item.label = Label("Count", item.transform, "");
		item.okIcon = Sprite("Ok", item.transform, "ico_but_ok");
		// Each material row has a buy button whose price label sits inside it.
		item.ruby = GuiButton<RubyButton>("BuyButton", item.transform, new Vector3(0f, -100f, 0f), null);
		item.ruby.priceLabel = Label("Price", item.ruby.transform, "");
		item.gameObject.SetActive(true);
		items.IncItemPrefab = item;
		items.gameObject.SetActive(true);
		w.Items = items;

		w.coinText = Label("PriceTitle", w.transform, "");
		w.coinLabel = Label("Price", w.transform, "");
		w.timeText = Label("TimeTitle", w.transform, "");
		w.timeLabel = Label("Time", w.transform, "");
		// The OK button's label is kept so the repair window can set its text.
		w.butLabel = GuiButtonLabel<RWButtonOk>("OkButton", w.transform, new Vector3(0f, -250f, 0f));
		GuiButton<RWCloseButton>("CloseButton", w.transform, new Vector3(400f, 250f, 0f), "X");
		Add<StoreTween>(w.gameObject);
		return w;
	}

	// The friends in a row along the bottom of the screen.
	static FriendsMenu FriendsMenuObject(Transform parent, Vector3 position)
	{
		FriendsMenu menu = Window<FriendsMenu>("FriendsMenu", parent, position);
		FriendsContainer row = Make<FriendsContainer>("Friends", menu.transform);
		// The row of friends starts 300 left of the menu's centre.
		row.transform.localPosition = new Vector3(-300f, 0f, 0f);
		FriendItem item = Add<FriendItem>(GuiButton("Friend", Templates, new Vector3(180f, 180f, 1f)));
		item.face = Sprite("Face", item.transform, "");
		item.nick = Label("Name", item.transform, "");
		item.gameObject.SetActive(true);
		row.ItemPrefab = item;
		row.gameObject.SetActive(true);
		menu.friendsContainer = row;
		return menu;
	}
}
