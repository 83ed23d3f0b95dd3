using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

// The quest board and the car, the daily bonus, the rate prompt, the presents with the mailbox, the quit
// window and the settings: the desk building on the farm, the car's ways (points beside the car, in its
// parent's space), and the windows under GUID. The data is in Resources/board.json.
public static partial class GameScene
{
	static void BuildBoard(Transform scene)
	{
		// board.json must exist under Resources. Otherwise Resources.Load returns null and the
		// next line throws.
		TextAsset text = (TextAsset)Resources.Load("board", typeof(TextAsset));
		JsonElement data = JsonDocument.Parse(text.text).RootElement;
		GUID guid = GUID.instance;
		Transform g = guid.transform;
		// GUID's origin is the screen's top-left corner.
		Vector3 centre = -g.localPosition;

		// The desk: a clickable building beside the car, its ready mark shown over it.
		DeskBuilding desk = Make<DeskBuilding>("DeskBuilding", scene);
		desk.gameObject.layer = LayerClickable;
		// The collider is 3 cells wide, 2 high and 3 deep.
		BoxCollider box = Collider(desk.gameObject, new Vector3(3f * TheMap.cellW, 2f * TheMap.cellH, 3f * TheMap.cellW));
		// Centring at half the size makes the box run from the pivot out to the full size on each
		// axis, not around the pivot.
		box.center = box.size / 2f;
		desk.transform.position = new Vector3(3f, 0f, 1.5f);
		desk.readyIcon = Make("ReadyIcon", desk.transform);
		desk.readyIcon.transform.localPosition = new Vector3(0.4f, 0.8f, 0.4f);
		desk.gameObject.SetActive(true);

		// The car: its sound, and one way per quest building, each ending back where the car stands.
		EntityCar car = guid.Car;
		Add<AudioSource>(car.gameObject).clip = new AudioClip();
		float pause = data.GetProperty("tradePause").GetSingle();
		List<carWay> ways = new List<carWay>();
		// Ways are kept in the order they appear in the file.
		foreach (JsonElement w in data.GetProperty("ways").EnumerateArray())
		{
			carWay way = new carWay();
			way.name = w.GetProperty("name").GetString();
			List<PathPoint> points = new List<PathPoint>();
			foreach (JsonElement p in w.GetProperty("points").EnumerateArray())
			{
				PathPoint point = new PathPoint();
				// Points are named after their way and numbered from 1: name_1, name_2 and so on.
				point.name = way.name + "_" + (points.Count + 1);
				// Points are parented to the car's parent, so the file's positions are in the same
				// space as the car's own.
				point.point = Make(point.name, car.transform.parent);
				point.point.transform.localPosition = (Vector3)Value(typeof(Vector3), p);
				point.point.SetActive(true);
				points.Add(point);
			}
			// The middle point is where the goods are handed over.
			PathPoint trade = points[points.Count / 2];
			trade.tradePoint = true;
			trade.pause = pause;
			way.points = points.ToArray();
			ways.Add(way);
		}
		car.ways = ways.ToArray();

		// The mailbox, where the presents wait.
		Entity(data.GetProperty("mailbox"), scene).transform.position = (Vector3)Value(typeof(Vector3), data.GetProperty("mailbox").GetProperty("position"));
		Gifts.instance.GiftList = Rows<Gift[]>(data, "gifts");

		guid.boardObject = BoardObject(g, centre);
		guid.bonusWindow = DailyBonusObject(g, centre, Rows<ItemPrice[]>(data, "dailyRewards"));
		guid.rateWnd = RateWindowObject(g, centre);
		guid.presents = PresentWindowObject(g, centre);
		QuitWindowObject(g, centre);
		guid.settingsWindow = SettingsWindowObject(g, centre);

		// The path "HUD/RightBar" depends on the names BuildGUI gives, so BuildGUI must run first.
		// With BuildGUI's GUID, centre.y is -H/2, so y = -H + 80: 80 units above the bottom edge.
		SettingsClick open = GuiButton<SettingsClick>("SettingsButton", g.Find("HUD/RightBar"), new Vector3(80f, 2f * centre.y + 80f, 0f), null);
		Sprite("Icon", open.transform, "but_ico_settings");
		// This button and the settings window's close button share SettingsClick and differ only
		// in OnOff: true here, false on close.
		open.OnOff = true;
	}

	static GameObject BoardLabel(string name, Transform parent, Vector3 position, string key)
	{
		UILabel label = Label(name, parent, Language.GetValue(key));
		label.transform.localPosition = position;
		return label.gameObject;
	}

	static ButtonClick BoardButton(string name, Transform parent, Vector3 position, string key)
	{
		return GuiButton<ButtonClick>(name, parent, position, Language.GetValue(key));
	}

	static Board BoardObject(Transform parent, Vector3 centre)
	{
		Board board = Window<Board>("Board", parent, centre);
		Sprite("Background", board.transform, "board_back");

		// A sticker: its page lifts when chosen.
		StickerItem sticker = Add<StickerItem>(GuiButton("Sticker", Templates, new Vector3(180f, 180f, 1f)));
		GameObject page = Make("Page", sticker.transform);
		Sprite("Paper", page.transform, "sticker");
		sticker.icon = Sprite("Icon", page.transform, "");
		sticker.doneMark = Sprite("Done", page.transform, "ico_but_ok").gameObject;
		sticker.timeLabel = Label("Time", page.transform, "");
		page.SetActive(true);
		sticker.page = page.transform;
		sticker.gameObject.SetActive(true);

		StickerItemsContainer stickers = Make<StickerItemsContainer>("Stickers", board.transform);
		stickers.transform.localPosition = new Vector3(-500f, 200f, 0f);
		stickers.StickerItem = sticker;

		// The chosen quest: goods with the count in store, reward, countdown, send and delete.
		ReqItemsContainer req = Make<ReqItemsContainer>("Quest", board.transform);
		req.transform.localPosition = new Vector3(350f, 150f, 0f);
		req.title = Label("Title", req.transform, "");
		req.required = NAItems(req.transform);
		req.required.name = "Goods";
		req.rewards = NAItems(req.transform);
		req.rewards.name = "Reward";
		req.rewards.transform.localPosition = new Vector3(0f, -200f, 0f);
		req.timeLabel = Label("Time", req.transform, "");
		req.sendButton = GuiButton<CarButton>("SendButton", req.transform, new Vector3(-120f, -350f, 0f), Language.GetValue("CAR_SEND")).gameObject;
		board.deleteButton = BoardButton("DeleteButton", req.transform, new Vector3(120f, -350f, 0f), "CAR_DELETE");
		// The board and the quest panel hold the same delete button.
		req.deleteButton = board.deleteButton.gameObject;
		req.gameObject.SetActive(true);
		stickers.req = req;
		stickers.gameObject.SetActive(true);
		board.stickers = stickers;

		board.closeButton = BoardButton("CloseButton", board.transform, new Vector3(600f, 350f, 0f), "CLOSE");
		Add<BoardTween>(board.gameObject);
		return board;
	}

	static DailyBonus DailyBonusObject(Transform parent, Vector3 centre, ItemPrice[] rewards)
	{
		DailyBonus w = Window<DailyBonus>("DailyBonus", parent, centre);
		w.rewards = rewards;
		w.title = Label("Title", w.transform, "");
		w.topText = Label("TopText", w.transform, "");
		w.items = new RewardItem[rewards.Length];
		for (int i = 0; i < rewards.Length; i++)
		{
			RewardItem day = Make<RewardItem>("Day" + (i + 1), w.transform);
			// x is (i - n/2)·150 with integer division. Seven rewards give -450 to +450, centred;
			// four give -300 to +150, half a step to the left. An empty array makes no days.
			day.transform.localPosition = new Vector3((i - rewards.Length / 2) * 150f, 150f, 0f);
			day.dayName = Label("Day", day.transform, "");
			day.itemSprite = Sprite("Icon", day.transform, "");
			day.ItemCount = Label("Count", day.transform, "");
			day.OkIcon = Sprite("Got", day.transform, "ico_but_ok");
			day.gameObject.SetActive(true);
			w.items[i] = day;
		}
		w.inText = Label("InText", w.transform, "");
		w.bonusItem = Sprite("Bonus", w.transform, "");
		w.bonusCount = Label("BonusCount", w.transform, "");
		w.grownCoin = Sprite("CoinGlow", w.transform, "grown_coin").gameObject;
		w.grownRuby = Sprite("RubyGlow", w.transform, "grown_ruby").gameObject;
		w.bonusText = Label("FriendsBonus", w.transform, "");
		w.bottomText = Label("BottomText", w.transform, "");
		ConfirmBonusButton get = GuiButton<ConfirmBonusButton>("GetButton", w.transform, new Vector3(0f, -250f, 0f), "");
		// GuiButton<T> made a "Label" child only because the text is "", not null. With null, Find
		// would return null and this line would throw.
		get.text = get.transform.Find("Label").GetComponent<UILabel>();
		return w;
	}

	static RateWindow RateWindowObject(Transform parent, Vector3 centre)
	{
		RateWindow w = Window<RateWindow>("RateWindow", parent, centre);
		w.text = Label("Text", w.transform, "");
		w.LabelYes = GuiButtonLabel<RateWindowOK>("OkButton", w.transform, new Vector3(-150f, -200f, 0f));
		// The non-generic GuiButton takes a collider size, so the position is set on the next line
		// and the label is added by hand.
		GameObject no = GuiButton("CancelButton", w.transform, new Vector3(200f, 80f, 1f));
		no.transform.localPosition = new Vector3(150f, -200f, 0f);
		RateWindowClose close = Add<RateWindowClose>(no);
		close.caption = Label("Label", no.transform, "");
		w.LabelNo = close.caption;
		no.SetActive(true);
		return w;
	}

	static PresentWindow PresentWindowObject(Transform parent, Vector3 centre)
	{
		PresentWindow w = Window<PresentWindow>("Presents", parent, centre);
		w.label = Label("Title", w.transform, "");

		// A present: the sender's face and name, and its take button.
		PresentItem item = Make<PresentItem>("Present", Templates);
		item.face = Make<UITexture>("Face", item.transform);
		item.face.gameObject.SetActive(true);
		item.nick = Label("Name", item.transform, "");
		GameObject take = GuiButton("TakeButton", item.transform, new Vector3(200f, 80f, 1f));
		take.transform.localPosition = new Vector3(300f, 0f, 0f);
		PresentOk ok = Add<PresentOk>(take);
		ok.item = item;
		ok.label = Label("Label", take.transform, "");
		take.SetActive(true);
		item.gameObject.SetActive(true);

		PresentItemContainer items = Make<PresentItemContainer>("Items", w.transform);
		items.transform.localPosition = new Vector3(0f, 200f, 0f);
		items.ItemPrefab = item;
		items.gameObject.SetActive(true);
		w.itemsContainer = items;
		GuiButton<PresentClose>("CloseButton", w.transform, new Vector3(400f, 300f, 0f), Language.GetValue("CLOSE"));
		return w;
	}

	static QuitWindow QuitWindowObject(Transform parent, Vector3 centre)
	{
		QuitWindow w = Window<QuitWindow>("QuitWindow", parent, centre);
		BoardLabel("Text", w.transform, new Vector3(0f, 250f, 0f), "QUIT_TEXT");
		w.buttons = new Mimenia.SDK.BannerRouter.BannerButton[2];
		for (int i = 0; i < w.buttons.Length; i++)
		{
			GameObject b = GuiButton("Banner" + (i + 1), w.transform, new Vector3(300f, 200f, 1f));
			// x is (i·2 - 1)·170, which puts the two banners at -170 and +170.
			b.transform.localPosition = new Vector3((i * 2 - 1) * 170f, 50f, 0f);
			Mimenia.SDK.BannerRouter.BannerButton banner = Add<Mimenia.SDK.BannerRouter.BannerButton>(b);
			banner.texture = Make<UITexture>("Picture", b.transform);
			banner.texture.gameObject.SetActive(true);
			w.buttons[i] = banner;
		}
		w.closeButton = BoardButton("StayButton", w.transform, new Vector3(-250f, -200f, 0f), "QUIT_STAY");
		w.moreButton = BoardButton("MoreButton", w.transform, new Vector3(0f, -200f, 0f), "QUIT_MORE");
		w.quitButton = BoardButton("QuitButton", w.transform, new Vector3(250f, -200f, 0f), "QUIT_QUIT");
		// Its OnShow marks it shown, its OnHide hides it.
		Add<QuestWindowTween>(w.gameObject);
		return w;
	}

	static SettingsWindow SettingsWindowObject(Transform parent, Vector3 centre)
	{
		SettingsWindow w = Window<SettingsWindow>("SettingsWindow", parent, centre);
		BoardLabel("Title", w.transform, new Vector3(0f, 250f, 0f), "SETTINGS");
		w.soundButton = BoardButton("SoundButton", w.transform, new Vector3(-150f, 50f, 0f), "SOUND");
		w.soundOff = BoardLabel("SoundOff", w.transform, new Vector3(-150f, -50f, 0f), "SOUND_OFF");
		w.musicButton = BoardButton("MusicButton", w.transform, new Vector3(150f, 50f, 0f), "MUSIC");
		w.musicOff = BoardLabel("MusicOff", w.transform, new Vector3(150f, -50f, 0f), "MUSIC_OFF");
		GuiButton<SettingsClick>("CloseButton", w.transform, new Vector3(300f, 250f, 0f), Language.GetValue("CLOSE")).OnOff = false;

		// The language list: the names SwitchLanguage knows, "Russian" (its fallback) shown until it starts.
		UIPopupList languages = GuiButton<UIPopupList>("LanguageList", w.transform, new Vector3(0f, -150f, 0f), "");
		languages.items.AddRange(new string[] { "English", "Japan", "Korea", "Português", "Russian" });
		languages.textLabel = languages.transform.Find("Label").GetComponent<UILabel>();
		languages.selection = "Russian";
		Add<SwitchLanguage>(languages.gameObject);
		return w;
	}
}
