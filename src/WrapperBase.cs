using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// The game's side of the social network: the player's own account (saved under the profile key "FB"
/// with its chest), login, the friends it brings, invites and wall posts. A login tells the game's
/// server the player's name; the first one offers the farm saved on the server for the account, or else
/// sends the local farm there.
/// </summary>
public class WrapperBase : MonoBehaviour
{
	public static WrapperBase instance;
	/// <summary>
	/// The player's own account; null until the first login.
	/// </summary>
	public static Friend myAcc = null;
	/// <summary>
	/// Set when the account or its chest changed since the "FB" key was last taken.
	/// </summary>
	public static bool changed = false;
	/// <summary>
	/// The next login is handled as the first one of the account.
	/// </summary>
	public static bool firstLogin = false;
	/// <summary>
	/// True while the bank is open: coming back from the store's purchase screen does not renew the
	/// session.
	/// </summary>
	public bool checking = false;

	void Awake()
	{
		instance = this;
		Player.LevelUpEvent += levelUp;
	}

	/// <summary>
	/// The "FB" key: the own account as JSON, "" when there is none; setting it restores the account.
	/// </summary>
	public static string serializedData
	{
		get
		{
			changed = false;
			if (myAcc == null)
				return string.Empty;
			return Json.encode(myAcc.serialize());
		}
		set
		{
			myAcc = null;
			changed = false;
			if (string.IsNullOrEmpty(value))
				return;
			JsonObject data = Json.decode(value) as JsonObject;
			if (data != null && data.ContainsKey("id"))
				myAcc = new Friend(data);
			// The network keeps the saved account's session: it is taken up again, as that account.
			if (myAcc != null && !SocialSignIn.isLoggedIn)
			{
				SocialSignIn.accountId = myAcc.FBid;
				SocialSignIn.accountName = myAcc.Name;
				SocialSignIn.login();
			}
		}
	}

	/// <summary>
	/// Signs in and takes the account and its friends.
	/// </summary>
	public void login()
	{
		SocialUser user = SocialSignIn.login();
		bool first = firstLogin || myAcc == null || myAcc.FBid != user.id;
		if (myAcc == null || myAcc.FBid != user.id)
			myAcc = new Friend(user.id, user.name, user.picture, Player.instance.level);
		else
		{
			myAcc.Name = user.name;
			myAcc.picture = user.picture;
			myAcc.level = Player.instance.level;
		}
		changed = true;
		firstLogin = false;
		loadFriends();
		StartCoroutine(afterLogin(first));
	}

	/// <summary>
	/// Signs out and in again, e.g. to change the account.
	/// </summary>
	public void reLogin()
	{
		SocialSignIn.logout();
		login();
	}

	void loadFriends()
	{
		Friends.fromSocial = true;
		List<SocialUser> list = SocialSignIn.friends();
		foreach (SocialUser u in list)
			Friends.instance.addFriend(u.id, u.name, u.picture, 1);
		Friends.notReady = list.Count == 0;
		Friends.fromSocial = false;
	}

	IEnumerator afterLogin(bool pFirst)
	{
		if (Onliner.isOnline)
		{
			StartCoroutine(Onliner.register(myAcc.FBid, myAcc.Name));
			if (pFirst)
			{
				yield return StartCoroutine(NetworkProfile.instance.loadProfileURI(myAcc.FBid, false));
				if (NetworkProfile.profURI != string.Empty)
				{
					// The account is held back until the player has chosen, so that no save before that
					// sends this farm over the one on the server (or keeps the account for the next start).
					Friend acc = myAcc;
					myAcc = null;
					GUID.instance.showLoadNetProfileWindow(delegate { myAcc = acc; loadNetProfile(); }, delegate { myAcc = acc; saveProfile(); });
					yield break;
				}
			}
		}
		saveProfile();
	}

	void loadNetProfile()
	{
		NetworkProfile.loadMyProfile(myAcc);
	}

	void saveProfile()
	{
		Profile.instance.SaveNow();
	}

	public void inviteFriends(string pMessage)
	{
		SocialSignIn.invite(pMessage);
	}

	/// <summary>
	/// Posts the player's experience as the score.
	/// </summary>
	public void PostScore()
	{
		if (connectionValid())
			SocialSignIn.postScore(Player.instance.experience);
	}

	/// <summary>
	/// A wall post of kind pKind (e.g. "new level").
	/// </summary>
	public void doPost(string pKind, string pMessage, string pPicture, string pLink, string pLinkName, string pCaption, string pDescription)
	{
		if (connectionValid())
			SocialSignIn.post(pMessage, pPicture, pLink, pLinkName, pCaption, pDescription);
	}

	/// <summary>
	/// True while the account is signed in.
	/// </summary>
	public bool connectionValid()
	{
		return myAcc != null && SocialSignIn.isLoggedIn;
	}

	void levelUp()
	{
		if (myAcc != null)
		{
			myAcc.level = Player.instance.level;
			changed = true;
		}
	}

	/// <summary>
	/// Back from the background the session and the friends are taken anew, unless the bank sent the
	/// player to the store.
	/// </summary>
	void OnApplicationPause(bool pPaused)
	{
		if (!pPaused && !checking && connectionValid())
			loadFriends();
	}
}
