/*
 * Loads a player's saved game from a profile server and rebuilds the scene from it, either the
 * player's own full profile or a friend's farm. loadProfileURI asks the server for the profile
 * folder URI and leaves it in the static profURI. The load coroutines then fetch one text file per
 * key into the shared data dictionary, hand each text to its subsystem, and rebuild map, mobs and
 * entities. The static loading flag is set for the length of a load, so that loadMyProfile and
 * Load start nothing while one runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class NetworkProfile : MonoBehaviour {
	public static NetworkProfile instance;
	public static string ProfServer = "profiles/";
	/// <summary>
	/// Key name to downloaded file text. It is cleared before each load and filled in key order.
	/// </summary>
	static Dictionary<string, string> data = new Dictionary<string, string>();
	bool uriloaded = false;
	string serverMess = string.Empty;
	public static bool loading = false;
	public static string profURI = string.Empty;
	// Use this for initialization
	void Awake () {
		instance = this;
	}
	/// <summary>
	/// Sets profURI, or empty on a network error or a "-" reply, and raises uriloaded once
	/// finished. For example, it requests Profile.Server +
	/// "profiles/?id=123&amp;mode=PATH&amp;cc=1&amp;rand=&lt;clock&gt;" when CanCopy is true. The
	/// rand value makes each address unique.
	/// </summary>
	public IEnumerator loadProfileURI(string pFBID, bool CanCopy){
		uriloaded = false;
		string profileServer = Profile.Server+ProfServer;
		string addr = profileServer + 
			"?id="+pFBID+"&mode=PATH"+((!CanCopy)?string.Empty:"&cc=1")+
			"&rand="+Clocks.time.ToString();
		Game.Log(" prof uri loader = "+addr);
		WWW www = new WWW(addr);
		yield return www;
		while (!www.isDone && string.IsNullOrEmpty(www.error)){
			yield return null;
		}
		if (!string.IsNullOrEmpty(www.error) || www.text == "-"){
			profURI = string.Empty;
		} else {
			// The reply is split on carriage returns: the first line is the profile folder, and an
			// optional second line is kept in serverMess.
			string[] lines = www.text.Split('\r');
			profURI = lines[0];
			// The trailing slash is added so that fname can append file names directly.
			if (profURI[profURI.Length-1]!='/') profURI+='/';
			if (lines.Length>1)
				serverMess = lines[1];
		}
		uriloaded = true;
		Game.Log("profuri setted "+profURI);
	}
	
	/// <summary>
	/// Builds one profile file address, so fname(vURI, "mobs") gives vURI + "user_mobs.txt?rand=" +
	/// the current clock value.
	/// </summary>
	public string fname(string uri, string file){
		return uri+"user_"+file+".txt?rand="+Clocks.time.ToString();
	}
	
	public static void loadMyProfile(Friend pFriend){
		if (!loading)
		instance.StartCoroutine(instance.doLoadMyProfile(pFriend));
	}
	
	/// <summary>
	/// Loads the player's own profile, either for a Friend or, when pFriend is null, for the raw id
	/// pID. Each key in Profile.keys is downloaded, and a failed or empty file is stored as an
	/// empty string. This means every key the loop reaches has an entry.
	/// </summary>
	public IEnumerator doLoadMyProfile(Friend pFriend, string pID=""){
		Game.Show = false;
		string fbid = (pFriend!=null)?pFriend.FBid:pID;
		string vURI = string.Empty;
		int cntFail = 0;
		loading = true;
		bool loaded = true;
		WWW www = null;
		if (Onliner.isOnline)
		{
			// Waits for the URI lookup to finish before profURI is read.
			yield return base.StartCoroutine(loadProfileURI(fbid, true));
			vURI = profURI;
			data.Clear();
			if (!string.IsNullOrEmpty(vURI)){
				foreach (string k in Profile.keys){
					string addr = fname(vURI, k);www = new WWW(addr);
					while (!www.isDone && string.IsNullOrEmpty(www.error)){
						yield return null;
					}
					if (www==null || www.error!=null || string.IsNullOrEmpty(www.text)){
						cntFail++;
						Debug.Log(k+" not found");
						data.Add(k, string.Empty);
					}else{
						data.Add(k, www.text);
					}
					if (www.text==string.Empty)
						Debug.Log(k+" empty");
					// The load aborts on the 11th failed file. Files with up to 10 failures are
					// still applied as empty strings.
					if (cntFail>10){
						GUID.instance.message(Language.GetValue("INTERNET"), Language.GetValue("NOT_CONNECTED"));
						loaded = false;
						break;
					}
				}
			} else {
				GUID.instance.message(Language.GetValue("INTERNET"), Language.GetValue("NOT_CONNECTED"));
				loaded = false;
			}
			// Old entities are destroyed and the map cleared before any new serialized data is
			// assigned. The frames yielded in between let the destruction take effect.
			if (loaded){
				Profile.gameVersion = "0";
				Profile.loaded = false;
				Traning.Stop();
				yield return new WaitForEndOfFrame();
				PlayerEntities.destroyNow();
				yield return null;
				TheMap.clear();
				PlayerEntities.instance.serializedEntities = data["entities"];
				EntityStorage.Serialized = data["store"];
				Mobs.serializedMobs = data["mobs"];
				TheMap.SerializedObjects = data["terrains"];
				Sections.SerializedObjects = data["sections"];
				PlayerItems.instance.serializedItems = data["items"];
				WrapperBase.serializedData = data["FB"];
				Friends.SerializedData = data["Friends"];
				Quests.serializedQuests = data["quests"];

				// "cq" is the only key checked before it is read.
				if (data.ContainsKey("cq"))
					ClickerQuest.UnSerialize(data["cq"]);
				Player.instance.serializedProfile = data["profile"];
				StoryList.serializedData = data["story"];
				HiddenObjectProcessor.SerializedData = data["ho"];
				FlowersProcessor.serialized = data["flowers"];
				Gifts.serializedData = data["gift"];
				// Language and the story list are loaded before Player.Unserialize, and the player
				// is unserialized before PlayerItems.Unserialize. PlayerItems reads
				// Player.instance.level to decide on the starter items.
				Language.doLoad(data["lang"]);
				StoryList.unSerialize();
				Player.Unserialize();
				yield return null;
				PlayerItems.Unserialize();
				Mobs.Unserialize();
				TheMap.instance.doLoadData(new JSONObject(TheMap.SerializedObjects));
				Sections.instance.loadData();
				Game.Show = true;
				Entities.loadPlayerEntities(new JSONObject(PlayerEntities.instance.serializedEntities));
				Entities.loadGarbageEntities(new JSONObject(Profile.instance.defaultEntities.text));
				
				DragButton.instance.init("but_ico_home");
				Entities.PostLoader(pFriend);
				Control.Enable();
				Game.doGameLoaded();
			}
		} else
			GUID.instance.message(Language.GetValue("INTERNET"), Language.GetValue("NOT_CONNECTED"));
		loading = false;
	}
	
	
	
	
	public static void Load(Friend pFriend){
		if (!loading)
		instance.StartCoroutine(instance.doLoad(pFriend));
	}
	
	/// <summary>
	/// Visits a friend's farm. It first saves the player's own profile, then downloads only the six
	/// farm keys and applies them with MyFarm set to false.
	/// </summary>
	public IEnumerator doLoad(Friend pFriend)
	{
		// This guard also covers direct calls that bypass Load.
		if (loading)
		{
			yield break;
		}
		loading = true;
		Game.Show = false;
		string vURI = string.Empty;
		yield return base.StartCoroutine(Profile.Save(true, true));
		bool loaded = true;
		WWW www = null;
		if (Onliner.isOnline)
		{
			string[] keys = {"entities", "mobs", "profile", "sections", "terrains", "store"};			
			data.Clear();
			uriloaded = false;
			// The lookup is started without yielding on it, so completion is detected by polling
			// uriloaded.
			base.StartCoroutine(loadProfileURI(pFriend.FBid, false));
			while (!uriloaded) yield return null;
			vURI = profURI;
			if (!string.IsNullOrEmpty(vURI)){
				foreach (string k in keys){
					string addr = fname(vURI, k);
					www = new WWW(addr);
					yield return www;
					while (!www.isDone && string.IsNullOrEmpty(www.error)){
						yield return null;
					}
					// A missing file, or one shorter than 10 characters, aborts the whole visit.
					// Partial friend data is never applied.
					if (www == null || string.IsNullOrEmpty(www.text) || www.text.Length<10)
					{
						Game.Log(k+" empty error:"+www.error+" by address ["+addr+"]");
						GUID.instance.message(Language.GetValue("INTERNET"), Language.GetValue("NOT_CONNECTED")+" ..");
						loaded = false;
						break;
					}
					data.Add(k, www.text);
				}
			}else loaded = false;
			if (loaded){
				yield return null;
				Profile.MyFarm = false;
				Profile.curFriend = pFriend;
				PlayerEntities.destroyNow();
				yield return null;
				TheMap.clear();
				PlayerEntities.instance.serializedEntities = data["entities"];
				Mobs.serializedMobs = data["mobs"];
				TheMap.SerializedObjects = data["terrains"];
				Sections.SerializedObjects = data["sections"];
				EntityStorage.Serialized = data["store"];
				EntityStorage.instance.lounch(false);
				Mobs.Unserialize();
				TheMap.instance.doLoadData(new JSONObject(TheMap.SerializedObjects));
				Sections.instance.loadData();
				Game.Show = true;
				Entities.loadPlayerEntities(new JSONObject(PlayerEntities.instance.serializedEntities));
				Entities.loadGarbageEntities(new JSONObject(Profile.instance.defaultEntities.text));
				
				DragButton.instance.init("but_ico_home");
				Entities.PostLoader(pFriend);
				Control.Enable();
				Game.doGameLoaded();
			}else{
				GUID.instance.message(Language.GetValue("INTERNET"), Language.GetValue("NOT_CONNECTED")+" ...");
			}
			
			loading = false;
		}else{
			GUID.instance.message(Language.GetValue("INTERNET"), Language.GetValue("NOT_CONNECTED")+" ...");
			loading = false;
		}
	}
}
