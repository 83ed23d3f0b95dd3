using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Mimenia.SDK.Networking;

/// <summary>
/// The player's saved data: one text per key, kept in files "user_&lt;key&gt;.txt" in the data folder and,
/// when online and signed in, sent to the game's server, which serves them back to NetworkProfile.
/// Loads the own farm at start and again when coming home from a friend's farm.
/// </summary>
public class Profile : MonoBehaviour
{
	public static Profile instance;
	/// <summary>
	/// Default objects of every farm (JSON array of entity records); a new farm also starts with its
	/// non-tree objects.
	/// </summary>
	public TextAsset defaultEntities;

	/// <summary>
	/// True once a farm is completely loaded.
	/// </summary>
	public static bool loaded = false;
	/// <summary>
	/// False while the farm shown is the friend's curFriend.
	/// </summary>
	public static bool MyFarm = true;
	public static Friend curFriend = null;
	public static string[] keys = { "entities", "store", "mobs", "terrains", "sections", "items", "FB", "Friends", "quests", "cq", "profile", "story", "ho", "flowers", "gift", "lang" };
	/// <summary>
	/// Version of the game that wrote the data loaded; "0" for data from the server.
	/// </summary>
	public static string gameVersion = CurrentBundle.version;
	static string buyed = string.Empty;
	string shopIcon;

	/// <summary>
	/// Base address of the game's server, ending in "/".
	/// </summary>
	public static string Server
	{
		get
		{
			return ServerConfig.uServer;
		}
		set
		{
			ServerConfig.uServer = value;
		}
	}

	void Awake()
	{
		instance = this;
		loaded = false;
		MyFarm = true;
		curFriend = null;
	}

	static string fileName(string key)
	{
		return Path.Combine(Application.persistentDataPath, "user_" + key + ".txt");
	}

	static string read(string key)
	{
		string file = fileName(key);
		return File.Exists(file) ? File.ReadAllText(file) : null;
	}

	/// <summary>
	/// Saved text of a key; a key never saved gives what a new farm starts with.
	/// </summary>
	string readKey(string key)
	{
		string text = read(key);
		if (text != null)
			return text;
		switch (key)
		{
		case "entities":
			return defaultEntities.text;
		case "terrains":
		case "sections":
			return "[]";
		case "profile":
			return "{}";
		}
		return string.Empty;
	}

	/// <summary>
	/// Space-separated tags of the goods bought for money.
	/// </summary>
	public static string Buyed()
	{
		return buyed;
	}

	public static void addBuy(string sku)
	{
		buyed = buyed == string.Empty ? sku : buyed + " " + sku;
	}

	/// <summary>
	/// Loads the own farm from the saved data; with pHome only the farm, coming back from a friend's.
	/// </summary>
	public IEnumerator Load(bool pHome)
	{
		Game.Show = false;
		loaded = false;
		if (shopIcon == null)
			shopIcon = DragButton.instance.sprite.spriteName;
		if (pHome)
		{
			MyFarm = true;
			curFriend = null;
			PlayerEntities.destroyNow();
			yield return null;
			TheMap.clear();
		}
		PlayerEntities.instance.serializedEntities = readKey("entities");
		EntityStorage.Serialized = readKey("store");
		Mobs.serializedMobs = readKey("mobs");
		TheMap.SerializedObjects = readKey("terrains");
		Sections.SerializedObjects = readKey("sections");
		if (!pHome)
		{
			PlayerItems.instance.serializedItems = readKey("items");
			WrapperBase.serializedData = readKey("FB");
			Friends.SerializedData = readKey("Friends");
			Quests.serializedQuests = readKey("quests");
			ClickerQuest.UnSerialize(readKey("cq"));
			Player.instance.serializedProfile = readKey("profile");
			StoryList.serializedData = readKey("story");
			HiddenObjectProcessor.SerializedData = readKey("ho");
			FlowersProcessor.serialized = readKey("flowers");
			Gifts.serializedData = readKey("gift");
			Language.doLoad(readKey("lang"));
			buyed = readKey("buyed");
			gameVersion = read("version") ?? "0";
			StoryList.unSerialize();
			Player.Unserialize();
			yield return null;
			PlayerItems.Unserialize();
		}
		if (EntityStorage.instance != null)
			EntityStorage.instance.lounch(false);
		Mobs.Unserialize();
		TheMap.instance.doLoadData(new JSONObject(TheMap.SerializedObjects));
		Sections.instance.loadData();
		Game.Show = true;
		Entities.loadPlayerEntities(new JSONObject(PlayerEntities.instance.serializedEntities));
		Entities.loadGarbageEntities(new JSONObject(defaultEntities.text));
		DragButton.instance.init(shopIcon);
		Entities.PostLoader(WrapperBase.myAcc);
		Control.Enable();
		Game.doGameLoaded();
		if (pHome)
			Traning.changeState(EnableAction.FRIENDS_GO_HOME);
	}

	/// <summary>
	/// Back from a friend's farm to the own one, as saved before the visit.
	/// </summary>
	public void goHome()
	{
		if (!MyFarm && !NetworkProfile.loading)
			StartCoroutine(Load(true));
	}

	/// <summary>
	/// The text of every key to save: pNow rebuilds the cached ones. On a friend's farm the farm keys
	/// are left out and the hidden-object round is the own one as cached (the friend's farm has none).
	/// </summary>
	static Dictionary<string, string> collect(bool pNow)
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		if (MyFarm)
		{
			data["entities"] = PlayerEntities.Serialize();
			data["store"] = EntityStorage.instance != null ? EntityStorage.instance.Serialize().print() : EntityStorage.Serialized;
			data["mobs"] = Mobs.Serialize(pNow);
			data["terrains"] = TheMap.instance.Serialize(pNow);
			data["sections"] = Sections.instance.Serialize(pNow);
			Sections.changed = false;
		}
		data["items"] = PlayerItems.Serialize();
		data["FB"] = WrapperBase.serializedData;
		data["Friends"] = Friends.SerializedData;
		data["quests"] = Quests.Serialize(pNow);
		data["cq"] = ClickerQuest.Serialize(pNow);
		data["profile"] = Player.Serialize();
		data["story"] = StoryList.Serialize();
		data["ho"] = HiddenObjectProcessor.serialize(pNow && MyFarm);
		data["flowers"] = FlowersProcessor.serialized;
		data["gift"] = Gifts.Serialize(pNow);
		data["lang"] = Language.curLang;
		return data;
	}

	/// <summary>
	/// Saves every key to the data folder at once; with pServer, when online and signed in, also sends
	/// them to the server. Nothing is saved before a farm is fully loaded.
	/// </summary>
	public static IEnumerator Save(bool pNow, bool pServer)
	{
		if (!loaded)
			yield break;
		Dictionary<string, string> data = collect(pNow);
		Directory.CreateDirectory(Application.persistentDataPath);
		foreach (KeyValuePair<string, string> d in data)
			File.WriteAllText(fileName(d.Key), d.Value ?? string.Empty);
		File.WriteAllText(fileName("buyed"), buyed);
		File.WriteAllText(fileName("version"), CurrentBundle.version);
		gameVersion = CurrentBundle.version;
		if (!pServer || !Onliner.isOnline || WrapperBase.myAcc == null)
			yield break;
		WWWForm form = new WWWForm();
		form.AddField(StoreParamName.userID.ToString(), WrapperBase.myAcc.FBid);
		form.AddField(StoreParamName.MODE.ToString(), ServerModeName.SAVE.ToString());
		foreach (KeyValuePair<string, string> d in data)
			form.AddField(d.Key, d.Value ?? string.Empty);
		WWW www = new WWW(Server + NetworkProfile.ProfServer, form);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
			Game.Log("profile not sent: " + www.error);
	}

	public void SaveNow(bool pNow = true, bool pServer = true)
	{
		StartCoroutine(Save(pNow, pServer));
	}
}
