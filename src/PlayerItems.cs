/*
 * Holds the player's inventory as counts per item name and keeps the totals and listeners in step
 * with every change. AddItem and RemoveItem are the two paths that change counts, and both end in
 * OnItemsUpdate. OnItemsUpdate recomputes TotalCount, may show a drop effect, and raises
 * ItemsUpdatedEvent. purchase turns a store good into AddItem calls, and Serialize and Unserialize
 * convert the dictionary to and from a JSON array of type/count objects kept in serializedItems.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public delegate void PlayerItemsHandler();
public class PlayerItems : MonoBehaviour{
	public const string ExperienceName = "experience";
	public const string rubyName = "ruby";
	public const string coinName = "coin";
	public const string nailName = "metal";	
	/// <summary>
	/// Item name to its current count. An entry is removed when its count reaches exactly zero.
	/// </summary>
	Dictionary<string, counter> items = new Dictionary<string, counter>();
	public string serializedItems;
	public static PlayerItems instance;
	/// <summary>
	/// The sum over items whose type is neither experience nor tool, recomputed on each update.
	/// </summary>
	public static int TotalCount = 0;
	private static PlayerItemsHandler itemsUpdated;
	public static event PlayerItemsHandler ItemsUpdatedEvent {
		add {
			itemsUpdated += value;
		}
		remove {
			itemsUpdated -= value;
		}
	}
	void Awake(){
		instance = this;
	}
	public static void callEvent(){
		itemsUpdated();
	}
	
	/// <summary>
	/// A drop effect is shown only when pObject is set and pCount is nonzero. Negative counts from
	/// RemoveItem therefore also drop.
	/// </summary>
	public static void OnItemsUpdate(string pName, int pCount, GameObject pObject){
		TotalCount = totalCount();
		if (pObject && pCount != 0) GUID.instance.DropContainer.DropItem(pName, (!pObject) ? Control.currentTarget : pObject, pCount);
		itemsUpdated();
	}
	public static void adddelayed(string pName, int count, GameObject obj){
		instance.StartCoroutine(instance.delayer(pName, count, obj));
	}
	/// <summary>
	/// Grants the item two seconds later as non-free, so the free-ruby analytics event is not
	/// logged for it.
	/// </summary>
	IEnumerator delayer(string pName, int count, GameObject obj){
		yield return new WaitForSeconds(2f);
		AddItem(pName, count, obj, false, false);
	}
	/// <summary>
	/// Grants a store good by sku. Analytics failures are caught so the grant still proceeds. A
	/// good with a bonuses array grants each bonus with a positive count; otherwise b.item is
	/// granted with b.count parsed as an integer. Both paths use the delayed add. The bank is then
	/// hidden, the buy recorded and the profile saved immediately.
	/// </summary>
	public static void purchase(string sku){
        virtualGood b = BankAssets.getGood(sku);
		if (b==null) {
			Debug.LogError("not found good for "+sku);
			return;
		}
		try{
			TapJoyInit.TJEvent(TJEvents.in_app_purchase, sku);
			MimeniaFlurry.log("Monetization - Purchase Currency", 
									MimeniaFlurry.str("Currency",MimeniaFlurry.inAppName(b.item))+
									MimeniaFlurry.str("Tier ID", b.price.ToString())+
									MimeniaFlurry.str("Reference", BankWindow.from)+
									MimeniaFlurry.userLevel()+
									MimeniaFlurry.userCoins()+
									MimeniaFlurry.userRubies()+
									MimeniaFlurry.totalTime()+
									MimeniaFlurry.levTime()
			);
			if (b.item==rubyName){
				MimeniaFlurry.log("Monetization - Purchase Rubies", 
				                 MimeniaFlurry.str("Tier ID", b.price.ToString())+
				                 MimeniaFlurry.str("Reference", BankWindow.from)+
				                 MimeniaFlurry.userLevel()+
				                 MimeniaFlurry.userCoins()+
				                 MimeniaFlurry.userRubies()+
				                 MimeniaFlurry.totalTime()+
				                 MimeniaFlurry.levTime()
				                 );
				MimeniaFlurry.log("Monetization - Purchase Rubies - "+b.price.ToString(), 
			                 	MimeniaFlurry.str("Reference", BankWindow.from)+
			                 	MimeniaFlurry.userLevel()+
			                 	MimeniaFlurry.userCoins()+
			                 	MimeniaFlurry.userRubies()+
			                 	MimeniaFlurry.totalTime()+
			                 	MimeniaFlurry.levTime()
		        	);
			}
		else
		if (b.item==coinName){
			MimeniaFlurry.log("Monetization - Purchase Coins", 
			                 MimeniaFlurry.str("Tier ID", b.price.ToString())+
			                 MimeniaFlurry.str("Reference", BankWindow.from)+
			                 MimeniaFlurry.userLevel()+
			                 MimeniaFlurry.userCoins()+
			                 MimeniaFlurry.userRubies()+
			                 MimeniaFlurry.totalTime()+
			                 MimeniaFlurry.levTime()
		                 );
			MimeniaFlurry.log("Monetization - Purchase Coins - "+b.price.ToString(), 
		                 	MimeniaFlurry.str("Reference", BankWindow.from)+
		                 	MimeniaFlurry.userLevel()+
		                 	MimeniaFlurry.userCoins()+
		                 	MimeniaFlurry.userRubies()+
		                 	MimeniaFlurry.totalTime()+
		                 	MimeniaFlurry.levTime()
	        	);
		}
		} catch{
			Debug.LogError("log exception when buying");
		}
		if (b.bonuses!=null){
			if (b.bonuses.Length>0){
				foreach (virtualBonus bonus in b.bonuses){
					if (bonus.count>0)
					AddItem(bonus.name,bonus.count,EntityStorage.instance.gameObject,true,false);
				}
			}
		}
		else AddItem(b.item,int.Parse(b.count),EntityStorage.instance.gameObject,true,false);
		Mimenia.SDK.BannerRouter.BannerRouter.SetEvent(
				Mimenia.SDK.BannerRouter.RouterEvent.BUY, 
				b.item+":"+b.price+"/"+b.tag
		                                              );
		GUID.instance.HideBank();
		 GUID.instance.message(
                               Language.GetValue("BUY"), 
                               Language.GetValue("BUY_"+b.item.ToUpper(), b.count)
                               );
		 
		 Profile.addBuy(sku);
		 SpecialOffer.stopOffer();
		 Profile.instance.SaveNow(true);
	}
	/// <summary>
	/// Experience goes to Player.AddExperience and is never stored in items. Any other named item
	/// is added to or created in the dictionary. A null or empty name returns after any sound, with
	/// no event raised.
	/// </summary>
	public static void AddItem(string pName, int count, GameObject obj = null, bool delay = false, bool free = true){
		if (instance == null) return;
		if (delay){
			adddelayed(pName, count, obj);
			return;
		}
		if (pName == ExperienceName){
			if (obj!=null) SoundControl.instance.PlaySound(SoundControl.instance.expSound);
			Player.AddExperience(count);
			OnItemsUpdate(pName, count, obj);
			return;
		}else		
		if (pName==rubyName){
			// Rubies are logged as earned for free only when free is true.
			if (free)
				try{
					MimeniaFlurry.log("Monetization - Free Rubies Earned",
					                 MimeniaFlurry.num("Rubies", count)+
					                 MimeniaFlurry.userLevel()+
					                 MimeniaFlurry.userCoins()+
					                 MimeniaFlurry.userRubies()+
					                 MimeniaFlurry.totalTime()+
					                 MimeniaFlurry.levTime()
				                 );
				} catch{
					Debug.Log("Error log when add rubies");
				}
		} 
		if (pName==coinName){
			if (obj!=null) SoundControl.instance.PlaySound(SoundControl.instance.coinSound);
		}
		if (pName==null || pName==string.Empty){
                      		return;
		}
		if (instance.items.ContainsKey(pName))
			instance.items[pName].Add(count);
		else
			instance.items[pName] = new counter(count);
		OnItemsUpdate(pName, count, obj);
	} 
	/// <summary>
	/// Returns false, changing nothing, when the name is empty or unknown or the count is below
	/// rate. For example, 5 coins minus 5 removes the entry, while 5 minus 3 leaves 2. Only on
	/// success are OnItemsUpdate and the coin sound triggered.
	/// </summary>
	public static bool RemoveItem(string pName, int rate, GameObject obj, string pStatisticTag){
		if (pName==null || pName==string.Empty) return false;
		if (instance.items.ContainsKey(pName)){
			int cnt = instance.items[pName].count;
			if (cnt < rate) return false;else
			if (cnt == rate){
				instance.items.Remove(pName);
				if (pName==rubyName){
					TapJoyInit.TJEvent(TJEvents.out_of_ruby, Player.instance.level.ToString());
				}
			} else	
				instance.items[pName].count = cnt-rate;
			OnItemsUpdate(pName, -rate, obj);
			if (pName==coinName)
				SoundControl.instance.PlaySound(SoundControl.instance.coinSound);
			return true;
		} else
			return false;
	}
	public static void Unserialize(){
		instance.items.Clear();
		// A new player with no saved items and a level below 2 gets the starter pack. Each AddItem
		// call raises its own update event.
		if (string.IsNullOrEmpty(instance.serializedItems) && Player.instance.level<2){
			AddItem(coinName, 100, null, false, true);
			AddItem(rubyName, 10, null, false, true);
			AddItem("corn", 4, null, false, true);
			AddItem("wheat", 5, null, false, true);
			AddItem("feed_chicken", 6, null, false, true);
			AddItem("egg", 6, null, false, true);
			AddItem("batton", 5, null, false, true);
			AddItem("honey", 5, null, false, true);
		} else {
			JSONObject jitems = new JSONObject(instance.serializedItems);
			// Entries without a "type" field are skipped. Counts are read as numbers and truncated
			// to int.
			foreach (JSONObject j in jitems.list){
				if (j.HasField("type"))
					instance.items[j.GetField("type").str] = new counter((int)j.GetField("count").n);
			}
			OnItemsUpdate(string.Empty, 0, null);
		}
	}
	/// <summary>
	/// Writes items as, for example, [{"type":"coin","count":100}], the format Unserialize reads
	/// back. The result is also cached in serializedItems for the profile save.
	/// </summary>
	public static string Serialize(){
		JSONObject items_j = new JSONObject( JSONObject.Type.ARRAY );
		foreach (KeyValuePair<string, counter> p in instance.items){
			JSONObject c = new JSONObject ( JSONObject.Type.OBJECT );
			c.AddField("type", p.Key);
			c.AddField("count", p.Value.count);
			items_j.Add(c);
		}
		instance.serializedItems = items_j.print();
		return instance.serializedItems;
	}
	public string[] itemsKeys(){
		string[] res = new string[items.Count];
		int i = 0;
		foreach (KeyValuePair<string, counter> p in items){
			res[i++] = p.Key;		
		}
		return res;
	}
	public static int itemCount(string pName){
		if (pName==null || pName==string.Empty) return 0;
		if (instance.items.ContainsKey(pName)){
			return instance.items[pName].count;
		} else return 0;
	}
	/// <summary>
	/// Returns true for an empty price list. Each price is checked against the full count on its
	/// own.
	/// </summary>
	public static bool Enought(ItemPrice[] items){
		foreach (ItemPrice p in items){
			if (itemCount(p.typeName) < p.count) return false;
		}
		return true;
	}
	/// <summary>
	/// pay does not check funds itself, so call Enought first. A price that RemoveItem refuses is
	/// skipped while the others are still taken.
	/// </summary>
	public static void pay(ItemPrice[] items, GameObject go){
		foreach (ItemPrice p in items)
			RemoveItem(p.typeName, p.count, go, "pay");
	}
	static int totalCount(){
		int cnt = 0;
		foreach (KeyValuePair<string, counter> p in instance.items){
			ItemType iT = Items.GetItemType(p.Key);
			// Unknown item types are logged and left out of the total.
			if (iT!=null && iT.category!=ItemCategory.EXPERIENCE && iT.category!=ItemCategory.TOOL) {
				cnt += p.Value.count;
			}else
			if (iT==null){
				Debug.Log(p.Key+" have not category!");
			}
		}
		return cnt;
	}
}
