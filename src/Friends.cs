using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

/// <summary>
/// The player's friends by id, always with the built-in farmer who works in the tutorial; their gift
/// times, chests and help clicks are saved under the profile key "Friends" together with the stage of the
/// social quests (login, like, invite) whose window this class shows.
/// </summary>
public class Friends : MonoBehaviour
{
	public const string farmerID = "fermer";

	public static Friends instance;
	public Dictionary<string, Friend> friends = new Dictionary<string, Friend>();

	/// <summary>
	/// Set when saved friend data changed (chests, clicks, quest stage).
	/// </summary>
	public static bool changed;
	/// <summary>
	/// The friend list is still coming from the social network.
	/// </summary>
	public static bool fromSocial;
	/// <summary>
	/// The social network gave no friends to invite.
	/// </summary>
	public static bool notReady;
	/// <summary>
	/// The last social quest done, an FBQuestStage value.
	/// </summary>
	public static int questStage;

	public Texture farmerPicture;
	public FBQuestWindow questWindow;
	/// <summary>
	/// Page opened by the "like" quest, and the rubies each social quest gives.
	/// </summary>
	public string likePage;
	public int questReward = 5;

	void Awake()
	{
		instance = this;
		addFarmer();
	}

	void addFarmer()
	{
		friends[farmerID] = new Friend(farmerID, "NAME_FERMER", farmerID, 1);
	}

	/// <summary>
	/// Saved form: {"stage": n, "list": [friend, ...]}; setting it rebuilds the list.
	/// </summary>
	public static string SerializedData
	{
		get
		{
			JsonArray list = new JsonArray();
			foreach (Friend f in instance.friends.Values)
				list.Add(f.serialize());
			JsonObject data = new JsonObject();
			data.Add("stage", questStage.ToString());
			data.Add("list", list);
			changed = false;
			return Json.encode(data);
		}
		set
		{
			instance.friends.Clear();
			instance.addFarmer();
			questStage = 0;
			changed = false;
			if (string.IsNullOrEmpty(value))
				return;
			JsonObject data = Json.decode(value) as JsonObject;
			if (data == null)
				return;
			if (data.ContainsKey("stage"))
				int.TryParse(data["stage"].ToString(), out questStage);
			IEnumerable list = data.ContainsKey("list") ? data["list"] as IEnumerable : null;
			if (list == null)
				return;
			foreach (object o in list)
			{
				JsonObject fd = o as JsonObject;
				if (fd == null || !fd.ContainsKey("id"))
					continue;
				string id = fd["id"].ToString();
				if (instance.friends.ContainsKey(id))
					instance.friends[id].load(fd);
				else
					instance.friends[id] = new Friend(fd);
			}
		}
	}

	/// <summary>
	/// Adds a friend from the social network or updates its name, picture and level.
	/// </summary>
	public void addFriend(string pID, string pName, string pPicture, int pLevel)
	{
		Friend f;
		if (friends.TryGetValue(pID, out f))
		{
			f.Name = pName;
			f.picture = pPicture;
			f.level = pLevel;
		}
		else
			friends[pID] = new Friend(pID, pName, pPicture, pLevel);
		changed = true;
	}

	/// <summary>
	/// Friends that are real people, without the built-in farmer.
	/// </summary>
	public int countReal()
	{
		int count = 0;
		foreach (string id in friends.Keys)
			if (id != farmerID)
				count++;
		return count;
	}

	public static bool questWindowVisible()
	{
		return instance != null && instance.questWindow != null && instance.questWindow.visible;
	}

	public void showQuestWindow()
	{
		Control.instance.closeAllInterfaces();
		Control.Disable();
		questWindow.visible = true;
	}

	public void hideQuestWindow()
	{
		questWindow.visible = false;
	}

	/// <summary>
	/// A social quest button: login, like the game's page, invite friends. Done once each, for the reward
	/// rubies; login and invite need the social account.
	/// </summary>
	public void FBButtonPressed(int fbType)
	{
		if (questStage >= fbType)
			return;
		switch ((FBQuestStage)fbType)
		{
		case FBQuestStage.LOGIN:
			if (WrapperBase.myAcc == null)
				WrapperBase.instance.login();
			if (WrapperBase.myAcc == null)
				return;
			break;
		case FBQuestStage.LIKE:
			Application.OpenURL(likePage);
			break;
		case FBQuestStage.INVITE:
			if (WrapperBase.myAcc == null)
				return;
			WrapperBase.instance.inviteFriends(string.Empty);
			break;
		default:
			return;
		}
		questStage = fbType;
		changed = true;
		PlayerItems.AddItem(PlayerItems.rubyName, questReward, null, false, true);
		questWindow.Init();
	}
}
