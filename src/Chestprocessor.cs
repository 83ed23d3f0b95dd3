/*
 * Manages the single chest on the map for the farm being viewed. Generate loads or renews the
 * chest data on a Friend, and PlaceNewChests spawns the chest object after a short delay when it
 * is not cooling down. clickChest opens ChestWindow, where windowChestClick spends rubies to open
 * slots. reward grants every opened slot's item, starts the cooldown and removes the chest.
 */
using UnityEngine;
using System.Collections;

public class Chestprocessor : MonoBehaviour
{
    public static Chestprocessor instance;
    [System.NonSerialized]
	public chestObject chest = null;
    public chestObject chestPrefab;
    public ChestWindow window;
    private Friend myFriend;
    public int[] rubyPercents;
    public int rubyNumber = 5;

	void Awake () {
        instance = this;
	}
	
	/// <summary>
	/// Destroys the placed chest object, if any, so that at most one exists.
	/// </summary>
	public void clearChests() {
        if (chest != null) {
            Entities.DestroyEntity(chest.gameObject);
            chest = null;
        }
	}
	
    /// <summary>
    /// Marks the owner's data as changed, then prefers chest data from sData when the friend has
    /// none. Otherwise, a missing chest, or one whose non-zero nextGenTime has passed, is replaced
    /// by a fresh one with nextGenTime 0.
    /// </summary>
    public static void Generate(Friend pFriend, Prime31.JsonObject sData = null) {
        if (WrapperBase.myAcc != null && WrapperBase.myAcc == pFriend)
            WrapperBase.changed = true;
        else
            Friends.changed = true;

        if (pFriend.chest == null) {
            if (sData != null && sData.ContainsKey("chest")) {
                pFriend.chest = new chestData((Prime31.JsonObject)sData["chest"]);
                return;
            }
            pFriend.chest = null;
        }
        if (pFriend.chest == null || pFriend.chest.nextGenTime > 0 && pFriend.chest.nextGenTime < Clocks.time)
            pFriend.chest = new chestData();
	}

    public void PlaceNewChests(Friend pFriend) {
        if (Traning.Active)
            return;
        StartCoroutine(chestPlacer(pFriend));        
    }

    IEnumerator chestPlacer(Friend pFriend) {
        clearChests();
        yield return new WaitForSeconds(0.5f);
        Generate(pFriend);

        // A nextGenTime of 0 means the chest is available, so a chest still waiting is not placed.
        if (pFriend.chest.nextGenTime == 0) {
            Vector3 pos;
            // The stored position is reused until reposGenTime passes. After that, a free 2x2 spot
            // is found, its x and z are kept, and the next move is allowed at Clocks.time + 21600.
            if (pFriend.chest.reposGenTime < Clocks.time) {
                pos = TheMap.FindRandomFreePlace(2, 2);
                pFriend.chest.x = pos.x;
                pFriend.chest.y = pos.z;
                pFriend.chest.reposGenTime = Clocks.time + 21600;
                if (pFriend == WrapperBase.myAcc)
                    WrapperBase.changed = true;
                else
                    Friends.changed = true;
            } else {
                pos = new Vector3(pFriend.chest.x, 0, pFriend.chest.y);
            }
            chest = ((GameObject)Instantiate(chestPrefab.gameObject, pos, Quaternion.identity)).GetComponent<chestObject>();
            // Strips Unity's (Clone) suffix so the object keeps the prefab name.
            chest.name = chest.name.Replace("(Clone)", string.Empty);
            chest.init(pFriend.chest);
            chest.GetComponent<MapObject>().normalize();
        }
    }

    public void clickChest(chestObject pChest) {
        if (!windowVisible()) {
            window.visible = true;
            window.init(pChest.data);
        }
    }
    public static bool windowVisible() {
        if (instance == null)
            return false;
        if (instance.window == null)
            return false;
        return instance.window.visible;
    }

    public static void hideWindow() {
        if (windowVisible())
            instance.window.visible = false;
    }

    /// <summary>
    /// Requires a placed chest. Only slots listed in opened are granted, and both kinds of owner
    /// get the same 21600 cooldown, differing only in which changed flag is set.
    /// </summary>
    public void reward() {
        for (int i = 0; i < chest.data.dropItems.Length; i++) {
            ItemPrice it = chest.data.dropItems[i];
            if (it != null && chest.data.opened.Contains(i.ToString())) {
                PlayerItems.AddItem(it.typeName, it.count, chest.gameObject, false, true);
            }
        }
        if (Profile.MyFarm) {
            chest.data.nextGenTime = Clocks.time + 21600;
            WrapperBase.changed = true;
        } else {
            chest.data.nextGenTime = Clocks.time + 21600;
            Friends.changed = true;
        }
        chest.kill();
        chest = null;
    }

    /// <summary>
    /// The chance for the ruby slot is taken from rubyPercents at the number of chests opened so
    /// far, or 0 past its end. If it is 10, rolls 0 to 9 pick the ruby slot.
    /// </summary>
    public void windowChestClick(int pNr, int pPrice) {
        if (PlayerItems.itemCount("ruby") >= pPrice) {
            //pick the reward slot, with a chance for the ruby slot
            int percent = Random.Range(0, 100);
            int rubyChance = chest.data.chestsOpened.Length;
            if (rubyChance < rubyPercents.Length)
                rubyChance = rubyPercents[rubyChance];
            else
                rubyChance = 0;
            // With slots 0 to rubyNumber-1 all opened, the ruby slot is the only one left.
            if (!chest.data.opened.Contains(rubyNumber.ToString()) && (rubyChance > percent || chest.data.opened.Length >= rubyNumber)) {
                chest.data.opened += rubyNumber.ToString();
            } else {
                // Walks slots 2 to rubyNumber-1 cyclically and stops at the nr-th unopened one, nr
                // in 1..9, so the ruby slot is never chosen here.
                int nr = Random.Range(1, 10);
                // With opened "01" and rubyNumber 5, nr = 3 visits 2, 3 and 4 and picks 4; nr = 4
                // wraps back and picks 2.
                int i = 1;
                while (nr > 0) {
                    i++;
                    if (i >= rubyNumber) i = 2;
                    if (!chest.data.opened.Contains(i.ToString()))
                        nr--;
                }
                chest.data.opened += i.ToString();
            }
            PlayerItems.RemoveItem("ruby", pPrice, chest.gameObject, "Monetization - Open Slot Chest");
            // The slot ID is opened.Length - 1, which is 2 on the first paid open because two
            // slots start opened.
            MimeniaFlurry.log("Monetization - Open Slot Chest",
                MimeniaFlurry.num("Slot ID", chest.data.opened.Length - 1) +
                MimeniaFlurry.num("Rubies", pPrice) +
                MimeniaFlurry.userLevel() + MimeniaFlurry.userCoins() +
                MimeniaFlurry.userRubies() + MimeniaFlurry.totalTime() +
                MimeniaFlurry.levTime()
                );
            MimeniaFlurry.log("Monetization - Open Slot Chest " + (chest.data.opened.Length - 1).ToString(),
                MimeniaFlurry.num("Rubies", pPrice) +
                MimeniaFlurry.userLevel() + MimeniaFlurry.userCoins() +
                MimeniaFlurry.userRubies() + MimeniaFlurry.totalTime() +
                MimeniaFlurry.levTime()
                );
            
            // Recording the button and re-running init raises the price of the remaining buttons.
            chest.data.chestsOpened += pNr.ToString();
            window.init(chest.data);
        } else {
            GUID.instance.ShowBank("ruby", true, "Monetization - Open Slot Chest");
        }
    }
}
