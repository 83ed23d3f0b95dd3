using System.Collections;
using UnityEngine;

/// <summary>
/// Starts the game once the scene's objects exist: loads the tables and texts, then the player's farm,
/// and finishes every farm load (own or a friend's) in doGameLoaded. Holds the game's settings.
/// </summary>
public class Game : MonoBehaviour
{
	public static Game instance;
	/// <summary>
	/// Fence around a closed territory: SaleTabs with Wall children.
	/// </summary>
	public GameObject fencePrefab;

	/// <summary>
	/// The store build: decides where purchases and banner requests go. AMAZON is a build setting.
	/// </summary>
	public static PlatformTypes platform = Application.platform == RuntimePlatform.Android ? PlatformTypes.ANDROID : (Application.platform == RuntimePlatform.IPhonePlayer ? PlatformTypes.IOS : PlatformTypes.EDITOR);
	/// <summary>
	/// Offer wall account of the game (app id and secret key).
	/// </summary>
	public static string TJID = string.Empty;
	public static string TJCode = string.Empty;
	/// <summary>
	/// A speed-up costs nothing when fewer seconds than this are left.
	/// </summary>
	public static float freeSpeedUpTime = 10f;
	/// <summary>
	/// The game's id in the app store.
	/// </summary>
	public static string storePlace = CurrentBundle.identifier;

	static bool show = false;

	/// <summary>
	/// False while a farm loads: the game is hidden behind the load screen and takes no input.
	/// </summary>
	public static bool Show
	{
		get
		{
			return show;
		}
		set
		{
			show = value;
			if (GuiLoadScreen.instance != null)
				GuiLoadScreen.Display(!value);
		}
	}

	public static void Log(string pText)
	{
		Debug.Log(pText);
	}

	void Awake()
	{
		instance = this;
		Show = false;
		Clocks.start();
	}

	void Start()
	{
		StartCoroutine(load());
	}

	IEnumerator load()
	{
		// One frame, so that every object of the scene has run its Start.
		yield return null;
		Tables.Load();
		ShopTable.Load();
		QuestTable.Load();
		Language.doLoad(Language.curLang);
		TapJoyInit.init();
		TapJoyInit.TJEvent(TJEvents.app_launch);
		StartCoroutine(StatisticsCollector.Init(CurrentBundle.identifier));
		yield return StartCoroutine(Profile.instance.Load(false));
	}

	/// <summary>
	/// The end of every farm load: the farm comes alive, mobs come out, the story list shows; on the own
	/// farm the quests and gifts are restored and the tutorial or the daily bonus goes on.
	/// </summary>
	public static void doGameLoaded()
	{
		Profile.loaded = true;
		Show = true;
		Mobs.Find();
		GUID.instance.facedQList.init();
		if (!Profile.MyFarm)
			return;
		Quests.Unserialize();
		Gifts.Unserialize();
		Gifts.instance.checkBoxState();
		Gifts.instance.checkGifts();
		if (Traning.Active)
			Traning.Resume();
		else
			GUID.instance.showDailyBonusWindow();
	}
}
