using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

// The wharf, the casino, the chest, the hidden objects and the flowers: their windows under GUID, the sections
// with the wharf and the casino, the ship, the tourists' group, the chest and flower templates. Data in
// Resources/wharf.json.
public static partial class GameScene
{
	// Needs GUID, Scene and Sections made; before Profile and Game.
	static void BuildWharf()
	{
		TextAsset text = (TextAsset)Resources.Load("wharf", typeof(TextAsset));
		JsonElement data = JsonDocument.Parse(text.text).RootElement;
		GUID guid = Find<GUID>();
		Transform g = guid.transform;
		float adj = Find<UIRoot>().pixelSizeAdjustment;
		Vector3 centre = new Vector3(Screen.width * adj / 2f, -Screen.height * adj / 2f, 0f);
		guid.wharfWindow = WharfWindowObject(g, centre);
		guid.wharfRewardWindow = WharfRewardWindowObject(g, centre);
		guid.messageWindow = MessageWindowObject(g, centre);
		guid.casinoWindow = CasinoWindowObject(g, centre);

		// A found hidden object shrinks away before it goes.
		Add<HOGameTween>(Find<HiddenObjectProcessor>().HOPrefab.gameObject);

		// The flowers that grow with the hidden objects, and what a picked one gives.
		FlowersProcessor flowers = Find<FlowersProcessor>();
		GameObject flower = Make("flower", Templates);
		Add<MapObject>(flower).Gaborites = Vector3.one;
		Sprite("Sprite", flower.transform, "flower");
		flower.SetActive(true);
		flowers.flowerPrefab = flower;
		flowers.dropItems = Rows<EntityDropItem[]>(data, "flowerDrops");

		// The chest that PostLoader places on the farm, and its window.
		Chestprocessor chests = Find<Chestprocessor>();
		chests.window = ChestWindowObject(g, centre);
		chests.chestPrefab = ChestTemplate();
		chests.rubyPercents = Rows<int[]>(data, "rubyPercents");

		// The ship wakes before the wharf, which asks it to sail away in its own wake.
		Transform scene = Find<Scene>().transform;
		JsonElement ship = data.GetProperty("ship");
		ShipController shipController = Make<ShipController>("Ship", scene);
		shipController.awayPoint = Point("ShipAway", scene, ship.GetProperty("away"));
		shipController.dockPoint = Point("ShipDock", scene, ship.GetProperty("dock"));
		shipController.shipObject = Make("ship", shipController.transform);
		Sprite("Sprite", shipController.shipObject.transform, "ship");
		shipController.gameObject.SetActive(true);

		// The tourists come as one group: each walks from the first of its points to the last.
		GameObject group = Make("tourists", Templates);
		foreach (JsonElement t in data.GetProperty("tourists").EnumerateArray())
			Tourist(t, group.transform);
		group.SetActive(true);

		// The section of the buildings opened by level; its entities hear of the level reached.
		foreach (JsonElement s in data.GetProperty("sections").EnumerateArray())
		{
			Section section = Make<Section>("Section" + s.GetProperty("sectionNumber").GetInt32(), Find<Sections>().transform);
			section.sectionNumber = s.GetProperty("sectionNumber").GetInt32();
			section.userLevel = s.GetProperty("userLevel").GetInt32();
			section.notificationMethodName = "OnLevelUp";
			// Until the level is reached a touch on the section finds the section, which tells the level.
			section.gameObject.layer = LayerClickable;
			section.transform.position = (Vector3)Value(typeof(Vector3), s.GetProperty("position"));
			BoxCollider lockBox = Collider(section.gameObject, new Vector3(1f, 0.5f, 1f));
			lockBox.center = new Vector3(0f, 0.25f, 0f);
			section.collide = lockBox;
			List<GameObject> notify = new List<GameObject>();
			foreach (JsonElement e in s.GetProperty("entities").EnumerateArray())
			{
				// The section wakes its entities: the wharf gets its tourists' group before.
				EntityBase entity = Entity(e, section.transform);
				entity.transform.position = (Vector3)Value(typeof(Vector3), e.GetProperty("position"));
				Footed(entity);
				EntityWharf wharf = entity as EntityWharf;
				if (wharf != null)
					wharf.touristsPrefab = group;
				EntityCasino casino = entity as EntityCasino;
				if (casino != null)
				{
					casino.freeSpinLabel = Make("FreeSpin", casino.transform);
					Sprite("Sprite", casino.freeSpinLabel.transform, "casino_free");
				}
				notify.Add(entity.gameObject);
			}
			section.notifyObjectsOnLevelUp = notify.ToArray();
			section.gameObject.SetActive(true);
		}
	}

	// Off the map's grid a touch finds an entity by its collider: the box stands on the entity's place.
	static void Footed(EntityBase entity)
	{
		BoxCollider box = entity.GetComponent<BoxCollider>();
		box.center = new Vector3(0f, box.size.y / 2f, 0f);
	}

	static Transform Point(string name, Transform parent, JsonElement position)
	{
		GameObject point = Make(name, parent);
		point.transform.localPosition = (Vector3)Value(typeof(Vector3), position);
		point.SetActive(true);
		return point.transform;
	}

	// A tourist of the group: an entity with its way (points in the group) and its badge of what it wants.
	static void Tourist(JsonElement t, Transform group)
	{
		EntityTourist tourist = (EntityTourist)Entity(t, group);
		Footed(tourist);
		Pather pather = Add<Pather>(tourist.gameObject);
		List<PathPoint> points = new List<PathPoint>();
		int i = 0;
		foreach (JsonElement p in t.GetProperty("way").EnumerateArray())
		{
			PathPoint point = new PathPoint();
			point.name = tourist.name + i;
			point.point = Point(point.name, group, p).gameObject;
			if (i > 0)
				point.prevPoint = tourist.name + (i - 1);
			if (i < t.GetProperty("way").GetArrayLength() - 1)
				point.nextPoint = tourist.name + (i + 1);
			point.speed = 2f;
			points.Add(point);
			i++;
		}
		pather.points = points.ToArray();
		tourist.transform.localPosition = points[0].point.transform.localPosition;
		Bage bage = Add<Bage>(tourist.gameObject);
		bage.needBack = Make("NeedBack", tourist.transform);
		Add<MeshRenderer>(bage.needBack);
		bage.needIcon = Make<UISprite>("NeedIcon", tourist.transform);
	}

	static WharfWindow WharfWindowObject(Transform parent, Vector3 centre)
	{
		WharfWindow w = Window<WharfWindow>("WharfWindow", parent, centre);
		Label("Title", w.transform, Language.GetValue("SHIP_NAME"));
		w.timeLabel = Label("Time", w.transform, "");
		w.progress = Make<UIFilledSprite>("Progress", w.transform);
		w.progress.spriteName = "timer_fill";
		w.progress.gameObject.SetActive(true);
		ButtonClick speedUp = GuiButton<ButtonClick>("SpeedUp", w.transform, new Vector3(0f, -150f, 0f), Language.GetValue("WHARF_SPEEDUP"));
		speedUp.clickAction = w.doBoost;
		w.speedUpButton = speedUp.gameObject;
		w.costLabel = Label("Price", speedUp.transform, "");
		Sprite("RubyIcon", speedUp.transform, "ruby");
		w.closeButton = GuiButton<ButtonClick>("CloseButton", w.transform, new Vector3(300f, 200f, 0f), "X");
		return w;
	}

	static WharfRewardWindow WharfRewardWindowObject(Transform parent, Vector3 centre)
	{
		WharfRewardWindow w = Window<WharfRewardWindow>("WharfRewardWindow", parent, centre);
		Label("Title", w.transform, Language.GetValue("SHIP_NAME"));
		Label("Text", w.transform, Language.GetValue("WHARF_REWARD"));
		w.claimButton = GuiButton<ButtonClick>("ClaimButton", w.transform, new Vector3(0f, -200f, 0f), Language.GetValue("WHARF_CLAIM"));
		return w;
	}

	static chestObject ChestTemplate()
	{
		GameObject go = Make("chest", Templates);
		go.layer = LayerClickable;
		chestObject chest = Add<chestObject>(go);
		chest.waitView = new PercentView { name = "wait", SymbolName = "chest_1" };
		chest.destroyView = new PercentView { name = "open", SymbolName = "chest_open_1" };
		Add<MapObject>(go).Gaborites = new Vector3(2f, 2f, 1f);
		BoxCollider box = Collider(go, new Vector3(2f * TheMap.cellW, TheMap.cellH, 2f * TheMap.cellW));
		box.center = new Vector3(0f, box.size.y / 2f, 0f);
		Textured(go);
		go.SetActive(true);
		return chest;
	}

	// The chest's window: the six things in it (two shown open), three locks to open for rubies, and take or
	// leave it.
	static ChestWindow ChestWindowObject(Transform parent, Vector3 centre)
	{
		ChestWindow w = Window<ChestWindow>("ChestWindow", parent, centre);
		w.title = Label("Title", w.transform, "");
		w.titleHave = Label("Have", w.transform, "");
		w.titleCan = Label("Can", w.transform, "");
		w.titlePlay = Label("Play", w.transform, "");
		w.items = new ChestItem[6];
		for (int i = 0; i < w.items.Length; i++)
		{
			ChestItem item = Make<ChestItem>("Item" + i, w.transform);
			item.transform.localPosition = new Vector3(-250f + i * 100f, 100f, 0f);
			item.sprite = Sprite("Icon", item.transform, "");
			item.label = Label("Count", item.transform, "");
			item.checker = Sprite("Open", item.transform, "ico_but_ok");
			item.gameObject.SetActive(true);
			w.items[i] = item;
		}
		w.buttons = new chestButton[3];
		for (int i = 0; i < w.buttons.Length; i++)
		{
			GameObject go = GuiButton("Chest" + i, w.transform, new Vector3(150f, 150f, 1f));
			go.transform.localPosition = new Vector3(-200f + i * 200f, -60f, 0f);
			chestButton b = Add<chestButton>(go);
			Add<UIPanel>(go);
			Sprite("Icon", go.transform, "chest_small");
			b.rubyButton = Make("Price", go.transform);
			b.priceLabel = Label("Label", b.rubyButton.transform, "");
			Sprite("RubyIcon", b.rubyButton.transform, "ruby");
			b.rubyButton.SetActive(true);
			go.SetActive(true);
			w.buttons[i] = b;
		}
		w.closeLabel = GuiButtonLabel<ChestWindowCloser>("TakeButton", w.transform, new Vector3(0f, -220f, 0f));
		w.closeLabel.transform.parent.GetComponent<ChestWindowCloser>().catchIt = true;
		GuiButton<ChestWindowCloser>("CloseButton", w.transform, new Vector3(350f, 200f, 0f), "X");
		return w;
	}

	// A reel symbol: its picture and count, and the tweens of a win.
	static CasinoStuff CasinoStuffObject(string name, Transform parent, Vector3 position)
	{
		CasinoStuff stuff = Make<CasinoStuff>(name, parent);
		stuff.transform.localPosition = position;
		stuff.sprite = Sprite("Sprite", stuff.transform, "");
		stuff.count = Label("Count", stuff.transform, "");
		TweenScale scale = Add<TweenScale>(stuff.gameObject);
		scale.from = Vector3.one;
		scale.to = new Vector3(1.2f, 1.2f, 1f);
		Add<TweenAlpha>(stuff.gameObject);
		stuff.gameObject.SetActive(true);
		return stuff;
	}

	static CasinoSlotController CasinoReel(string name, Transform parent, int index, float y)
	{
		CasinoSlotController reel = Make<CasinoSlotController>(name, parent);
		reel.transform.localPosition = new Vector3(-200f + (index - 1) * 200f, y, 0f);
		reel.slotIndex = index;
		reel.gameObject.SetActive(true);
		return reel;
	}

	// The slot machine: three reels of three symbols (each row a line that pays when its three match), a
	// second copy of each reel that scrolls in above it, the last win, the lamps, the spin, the table of
	// prizes and the close button.
	static CasinoWindow CasinoWindowObject(Transform parent, Vector3 centre)
	{
		CasinoWindow w = Window<CasinoWindow>("CasinoWindow", parent, centre);
		Add<AudioSource>(w.gameObject);
		w.buttonSound = new AudioClip();
		w.winSound = new AudioClip();
		w.looseSound = new AudioClip();
		w.windowName = Label("Title", w.transform, "");
		w.windowText = Label("Text", w.transform, "");

		GameObject reels = Make("Reels", w.transform);
		reels.SetActive(true);
		CasinoSlotController[] real = new CasinoSlotController[3];
		CasinoSlotController[] fake = new CasinoSlotController[3];
		CasinoStuff[][] lines = new CasinoStuff[][] { new CasinoStuff[3], new CasinoStuff[3], new CasinoStuff[3] };
		for (int c = 0; c < 3; c++)
		{
			real[c] = CasinoReel("Reel" + (c + 1), reels.transform, c + 1, 383.1875f);
			fake[c] = CasinoReel("Reel" + (c + 1) + "Above", reels.transform, c + 1, 1127.684f);
			real[c].elements = new CasinoStuff[3];
			fake[c].elements = new CasinoStuff[3];
			for (int r = 0; r < 3; r++)
			{
				Vector3 at = new Vector3(0f, -150f - r * 150f, 0f);
				real[c].elements[r] = lines[r][c] = CasinoStuffObject("Line" + (r + 1), real[c].transform, at);
				fake[c].elements[r] = CasinoStuffObject("Line" + (r + 1), fake[c].transform, at);
			}
		}
		w.line_1 = lines[0];
		w.line_2 = lines[1];
		w.line_3 = lines[2];
		w.slot_1 = real[0];
		w.slot_1_fake = fake[0];
		w.slot_2 = real[1];
		w.slot_2_fake = fake[1];
		w.slot_3 = real[2];
		w.slot_3_fake = fake[2];

		w.lastWinContainer = Make("LastWin", w.transform);
		w.lastWinContainer.transform.localPosition = new Vector3(350f, 0f, 0f);
		w.lastWin = Label("Title", w.lastWinContainer.transform, "");
		w.lastWinStuff_1 = CasinoStuffObject("Win1", w.lastWinContainer.transform, new Vector3(0f, -60f, 0f));
		w.lastWinStuff_2 = CasinoStuffObject("Win2", w.lastWinContainer.transform, new Vector3(0f, -120f, 0f));
		w.lastWinStuff_3 = CasinoStuffObject("Win3", w.lastWinContainer.transform, new Vector3(0f, -180f, 0f));
		w.lastWinContainer.SetActive(true);
		w.motivationContainer = Label("Motivation", w.transform, "").gameObject;
		w.motivationContainer.transform.localPosition = new Vector3(350f, 60f, 0f);

		// What a paid spin takes, flying off the button.
		w.dropContainer = Make("Drop", w.transform);
		Sprite("CoinIcon", w.dropContainer.transform, "coin");
		Label("Count", w.dropContainer.transform, "-" + CasinoGameLogic.SPIN_PRICE);
		TweenAlpha fade = Add<TweenAlpha>(w.dropContainer);
		fade.from = 1f;
		fade.to = 0f;
		w.dropContainer.SetActive(true);

		w.lamps = Make<CasinoLampsController>("Lamps", w.transform);
		w.lamps.lamps = new CasinoLamp[8];
		for (int i = 0; i < w.lamps.lamps.Length; i++)
		{
			CasinoLamp lamp = Make<CasinoLamp>("Lamp" + i, w.lamps.transform);
			lamp.transform.localPosition = new Vector3(-350f + i * 100f, 300f, 0f);
			lamp.enableLamp = Sprite("On", lamp.transform, "casino_lamp_on").gameObject;
			lamp.disableLamp = Sprite("Off", lamp.transform, "casino_lamp_off").gameObject;
			lamp.gameObject.SetActive(true);
			w.lamps.lamps[i] = lamp;
		}
		w.lamps.gameObject.SetActive(true);

		CasinoSpinButton spin = GuiButton<CasinoSpinButton>("SpinButton", w.transform, new Vector3(0f, -350f, 0f), "");
		spin.label = spin.transform.Find("Label").GetComponent<UILabel>();
		spin.costLabel = Label("Price", spin.transform, "");
		spin.coinIcon = Sprite("CoinIcon", spin.transform, "coin");
		w.spinButton = spin;
		w.playTableBtn = GuiButtonLabel<SwitchCasinoPlayTable>("PlayTableButton", w.transform, new Vector3(-350f, -350f, 0f));
		GuiButton<CloseCasinoWindow>("CloseButton", w.transform, new Vector3(450f, 300f, 0f), "X");

		// The table of prizes; it hides itself when the window first wakes.
		CasinoPlayTable table = Make<CasinoPlayTable>("PlayTable", w.transform);
		table.windowName = Label("Title", table.transform, "");
		Label("Text", table.transform, Language.GetValue("CASINO_PRIZES"));
		Add<TweenAlpha>(table.gameObject);
		table.gameObject.SetActive(true);
		return w;
	}

	static MessageWindow MessageWindowObject(Transform parent, Vector3 centre)
	{
		MessageWindow w = Window<MessageWindow>("MessageWindow", parent, centre);
		w.nameLabel = Label("Title", w.transform, "");
		w.message = Label("Text", w.transform, "");
		w.buttonName = GuiButtonLabel<CloseMessageWindow>("OkButton", w.transform, new Vector3(0f, -200f, 0f));
		return w;
	}
}
