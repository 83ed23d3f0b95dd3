/*
 * Holds the player's received gifts. checkGifts asks the server for new ones once the profile,
 * account and connection are ready. OnCheck turns each reply entry into a Gift, saves the profile,
 * refreshes an open present window and sets the mailbox object to full or empty. Serialize and
 * Unserialize move the list to and from the static JSON string, with changed deciding when
 * Serialize rebuilds it. useGift grants a gift's items and removes it from the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gifts : MonoBehaviour
{
    public static string serializedData = string.Empty;
    private bool needCheck = true;
    public Gift[] GiftList;
    public static Gifts instance;
    public List<Gift> gottenGifts = new List<Gift>();
    public static bool changed;
    public static EntityBase mailBoxObject;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Linear search over the configured catalog; the first match wins, and null lets OnCheck skip
    /// unknown codes.
    /// </summary>
    public Gift getByCode(int pCode) {
        foreach (Gift g in GiftList) {
            if (g.giftCode == pCode) return g;
        }
        return null;
    }

    public void checkGifts() {
        if (Profile.loaded && needCheck && WrapperBase.myAcc != null && Onliner.isOnline) {
            StartCoroutine(Onliner.gifts (OnCheck));
        }
    }

    public void checkBoxState() {
        if (mailBoxObject != null) {
            if (gottenGifts.Count > 0) mailBoxObject.ChangeState("full");
            else mailBoxObject.ChangeState("empty");
        }
    }

    void OnCheck(string pResult) {
        // Replies of five characters or fewer are treated as empty, but the mailbox state is still
        // refreshed below.
        if (!string.IsNullOrEmpty(pResult) && pResult.Length > 5) {
			Debug.Log(pResult);
            JSONObject items = new JSONObject(pResult);
            int code = 0;
            foreach (JSONObject jo in items.list) {
                // Each entry is a pair: index 0 holds the sender id, and index 1 holds either a
                // positive catalog code or a "name:count" string.
                code = (int)jo[1].n;
                if (code > 0) {
                    Gift gi = getByCode(code);
                    if (gi != null) {
                        gottenGifts.Add(new Gift(jo[0].str, gi));
                    }
                } else {
					// For example, "apple:3" becomes a gift named apple with adder 3; entries
					// without exactly one colon, or with a count that is not positive, are
					// dropped.
					string[] spl=jo[1].str.Split(new char[]{':'});
					int val=0;
					if (spl.Length==2) int.TryParse(spl[1], out val);
					if (spl.Length==2 && val>0) gottenGifts.Add(new Gift(jo[0].str,spl[0],val));
				}
            }
            // This tests the whole list, not only new entries, so any non-empty list triggers a
            // save and a window refresh.
            if (gottenGifts.Count > 0) {
                changed = true;
                Profile.instance.SaveNow(false, false);
                if (PresentWindow.instance!=null && PresentWindow.instance.visible) PresentWindow.instance.init();
            }
        }
        checkBoxState();
    }

    public static void Unserialize()
    {
        // Entries without a name field are skipped, and changed is reset because the list now
        // matches the stored string.
        instance.gottenGifts.Clear();
        if (serializedData != null && serializedData != string.Empty) {
            JSONObject gfs = new JSONObject(serializedData);
            foreach (JSONObject jo in gfs.list) {
                if (jo.HasField("name")) {
                    instance.gottenGifts.Add(new Gift(jo));
                }
            }
        }
        changed = false;
    }

    public static string Serialize(bool pNow)
    {
        // Without pNow or a pending change, the cached string is returned unchanged.
        if (pNow || changed) {
            if (instance.gottenGifts.Count > 0) {

                JSONObject o = new JSONObject(JSONObject.Type.ARRAY);
                foreach (Gift g in instance.gottenGifts) {
                    o.Add(g.serialize());
                }
                serializedData = o.print();
            } else
                serializedData = string.Empty;
        }
        return serializedData;
    }

    public void useGift(Gift pGift)
    {
        // The membership check makes a second use of the same gift do nothing; the amount comes
        // from count with the player's account as the level source.
        if (gottenGifts != null && gottenGifts.IndexOf(pGift) > -1) {
            PlayerItems.AddItem(pGift.name, pGift.count(WrapperBase.myAcc), mailBoxObject.gameObject, false, true);
            gottenGifts.Remove(pGift);
            changed = true;
            checkBoxState();
			GUID.instance.hidePresents();
        }
    }
}
