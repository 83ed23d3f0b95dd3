/*
 * Chooses which special offer applies to the player, runs its countdown and shows its button and
 * window. The offer list starts from the inspector and is merged with offers fetched from the
 * server. Level-up and experience events, server loads and loaded() each rerun the choice in
 * checkGroup. expChanged then starts a countdown when experience crosses a threshold. The deadline
 * is kept in PlayerPrefs under "offerTimeValidThru", so a running offer survives a restart, and
 * stopOffer clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class SpecialOffer : MonoBehaviour
{
    public static SpecialOffer instance;
    [System.NonSerialized]
    public offerType offer;
    public offerType[] offers;
    public Specialbutton offerButton;
    [System.NonSerialized]
    public long validThru = -1;

    /// <summary>
    /// Experience above the level minimum that triggers an offer; for local offers, LevelStep
    /// spaces triggering levels three apart.
    /// </summary>
    private int addExp = 10;
    private int LevelStep = 3;
    private int exExp = 0;
    float dt = 0;

    double lastNetLoad;
    /// <summary>
    /// The static instance must be set here before any static member is used, since they all
    /// dereference it.
    /// </summary>
    void Awake()
    {
        instance = this;
        Player.ExperienceChangeEvent += expChanged;
        Player.LevelUpEvent += levelUp;
        offerButton.gameObject.SetActive(false);
    }
    void Start()
    {
        loadNetOffers();
    }
    void loadNetOffers()
    {
        // Throttles fetches to one per 100 Clocks.time units, except when the clock reads 0.
        if (Clocks.time == 0 || Clocks.time - lastNetLoad > 100)
        {
            lastNetLoad = Clocks.time;
            StartCoroutine(Onliner.getSpecOffers());
        }
    }
    /// <summary>
    /// Expects a JSON array of offer objects. Entries with a known name update that offer in place,
    /// and new names are appended. Entries without "name" are skipped.
    /// </summary>
    public static void netOfferLoaded(string pText)
    {
        instance.lastNetLoad = Clocks.time;
        var jsArray = Json.decode(pText);
        if (jsArray != null)
        {

            var list = (List<object>)jsArray;
            if (list != null && list.Count > 0)
            {
                
                foreach (JsonObject json in list)
                {
                    if (json.ContainsKey("name"))
                    {
                        string itemName = json["name"].ToString();
                        offerType item = getOffer(itemName);

                        if (item == null)
                        {
                            item = addOffer(json);
                        }
                        else
                        {
                            item.upDate(json);
                        }
                        
                        if (json.ContainsKey("bundles"))
                            BankAssets.checkNetBundle(item.name, json["bundles"]);
                    }
                }
            }
            // Reruns offer selection so newly loaded offers take effect immediately.
            instance.levelUp();
        }
        System.GC.Collect();
    }

    public static offerType getOffer(string pName)
    {
        if (instance != null)
        {
            foreach (offerType candidate in instance.offers)
                if (candidate.name == pName) return candidate;
        }
        return null;
    }
    public static SpecWindow getWindow(string pNr)
    {
        if (instance != null)
        {
            foreach (offerType candidate in instance.offers)
                if (candidate.window != null && candidate.window.name.Contains(pNr)) return candidate.window;
            return instance.offers[0].window;
        }
        return null;
    }
    /// <summary>
    /// Grows the array by one, copying the old entries and putting the new offer last. An offer
    /// appended here comes after every configured offer in checkGroup's order.
    /// </summary>
    public static offerType addOffer(JsonObject pData)
    {
        if (instance == null) return null;
        offerType newRecord = new offerType(pData);

        offerType[] nOffers = new offerType[instance.offers.Length+1];
        for (int i = 0; i < instance.offers.Length; i++)
            nOffers[i] = instance.offers[i];
        nOffers[nOffers.Length - 1] = newRecord;
        instance.offers = nOffers;
        return newRecord;
    }
   
    /// <summary>
    /// Selects the offer, checks whether it should start and syncs the button with the farm state.
    /// Leaving the own farm hides the button and requests a fresh server load.
    /// </summary>
    public void levelUp()
    {
        checkGroup();
        expChanged();
        if (Profile.MyFarm)
        {
            if (validThru > 0 && !offerButton.gameObject.activeSelf)
                offerButton.gameObject.SetActive(true);
        }
        else if (offerButton.gameObject.activeSelf)
        {
            offerButton.gameObject.SetActive(false);
            loadNetOffers();
        }
        if (validThru > 0)
        {
            // Passing the existing deadline refreshes the button text and size without resetting
            // or re-saving the timer.
            startOffer(validThru);
        }
    }
    /// <summary>
    /// Starts an offer only when none is running, the level is reached and either it is a net offer
    /// or the level is LevelStart plus a multiple of 3. Experience must also cross 10 above the
    /// level minimum: with minExp 100, a previous 105 and a current 112, 5 &lt;= 10 and 12 &gt;=
    /// 10, so it starts.
    /// </summary>
    void expChanged()
    {
        if (validThru < 1 && offer != null && Player.instance.level >= offer.LevelStart)
            if (offer.net || ((Player.instance.level - offer.LevelStart) % LevelStep == 0))
                if (exExp > 0)
                    if ((Player.instance.experience - PlayerExperience.minExp) >= addExp)
                        if ((exExp - PlayerExperience.minExp) <= addExp)
                            startOffer(0);
        // The first call only records experience; exExp > 0 keeps it from starting an offer.
        exExp = Player.instance.experience;
    }
    void Update()
    {
        if (validThru > 0)
        {
            if (validThru < Clocks.time)
                stopOffer();
            else
            {
                dt += Time.deltaTime;
                if (dt > 1f)
                {
                    dt -= 1f;
                    long time = instance.validThru - Clocks.time;
                    if (time < 0) time = 0;
                    offerButton.timeLabel.text = Clocks.secToStr(time);
                }
            }
        }
    }
    public static void stopOffer()
    {
        instance.validThru = 0;
        instance.offerButton.gameObject.SetActive(false);
        PlayerPrefs.DeleteKey("offerTimeValidThru");
    }
    /// <summary>
    /// A positive thru restores an existing deadline. Otherwise a new one of offerTime seconds from
    /// now is set and saved.
    /// </summary>
    void startOffer(long thru = 0)
    {
        if (thru > 0)
            validThru = thru;
        else
        {
            validThru = Clocks.time + offer.offerTime;
            PlayerPrefs.SetString("offerTimeValidThru", validThru.ToString());
        }

        offerButton.gameObject.SetActive(true);
        // Server text carries a literal backslash-r, which is turned into a real line break.
        offerButton.textLabel.text = currentOffer.offerText.Replace("\\r", "\r");

        if (currentOffer.offerText.Length < 3)
            offerButton.textLabel.gameObject.transform.localScale = new Vector3(120, 120, 1);
        else
            offerButton.textLabel.gameObject.transform.localScale = new Vector3(45, 45, 1);


        // Sizes the time backdrop to the label's drawn width plus 170.
        offerButton.timeBack.transform.localScale = new Vector3(offerButton.timeLabel.transform.localScale.x * offerButton.timeLabel.relativeSize.x + 170,
            offerButton.timeBack.transform.localScale.y,
            offerButton.timeBack.transform.localScale.z);
    }
    /// <summary>
    /// Sums the prices of all bought goods; unparsable prices count as 0, so "0.99" and "4.99" give
    /// 5.98. The first net offer that is affordable and not bought wins. If its level is not
    /// reached, the search stops with no offer.
    /// </summary>
    void checkGroup()
    {
        string buyed = Profile.Buyed();
        string[] arrBuyed = buyed != string.Empty ? buyed.Split(' ') : null;

        float summ = 0;
        if (arrBuyed != null)
            foreach (string tv in arrBuyed)
            {
                virtualGood item = BankAssets.getGood(tv);
                if (item != null)
                {
                    float temp;
                    float.TryParse(item.price, out temp);
                    summ += temp;
                }
            }

        offer = null;
        foreach (offerType o in offers)
            if (o.net)
                if (summ >= o.minPayed)
                    if (!((" " + buyed + " ").Contains(" " + o.name + " ")))
                    {
                        if (Player.instance.level < o.LevelStart) break;
                        offer = o;
                        break;
                    }
        if (offer == null)
        {
            // Among local offers, the last affordable one before the first whose level is not
            // reached is kept.
            foreach (offerType o in offers)
                if (!o.net)
                    if (summ >= o.minPayed)
                    {
                        if (Player.instance.level < o.LevelStart) break;
                        offer = o;
                    }

            // A local offer is dropped when every good on its page is already bought.
            if (offer != null)
            {
                bool found = false;
                foreach (virtualGood vg in BankAssets.virtualGoods)
                    if (vg.page == offer.name)
                    {
                        if (!((" " + buyed + " ").Contains(" " + vg.tag + " ")))
                        {
                            found = true;
                            break;
                        }
                    }
                if (!found)
                {
                    offer = null;
                }
            }
        }
    }
    /// <summary>
    /// Recomputes the offer, then resumes a saved deadline; an unparsable or non-positive value is
    /// ignored.
    /// </summary>
    public static void loaded()
    {
        instance.levelUp();
        if (PlayerPrefs.HasKey("offerTimeValidThru"))
        {
            long temp;
            string t = PlayerPrefs.GetString("offerTimeValidThru");
            if (t != string.Empty)
            {
                long.TryParse(t,out temp);
                if(temp > 0)
                    instance.startOffer(temp);
            }
        }
    }

    /// <summary>
    /// Falls back to the first configured offer when none is selected, so its text and window are
    /// used.
    /// </summary>
    public static offerType currentOffer
    {
        get
        {
            if (instance.offer != null)
                return instance.offer;
            else
                return instance.offers[0];
        }
    }

    public void purchase(string pName)
    {
        if (Game.platform == PlatformTypes.AMAZON)
            AmazonIAPEventListener.instance.purchase(pName);
        else
            AMListener.instance.purchase(pName);
    }
    public static bool offerVisible()
    {
        if (instance == null) return false;
        if (instance.offer == null) return false;
        if (instance.offer.window == null) return false;
        return instance.offer.window.visible;
    }
    /// <summary>
    /// Works only on the player's own farm outside training. The offer name is used as the bank
    /// page whose goods fill the window.
    /// </summary>
    public static void showOffer()
    {
        if (Profile.MyFarm && !Traning.Active)
        {
            currentOffer.window.visible = true;
            currentOffer.window.Init(currentOffer.name);
        }
    }
    public static void hideOffer()
    {
        currentOffer.window.visible = false;
    }
}
