/*
 * Shows a timed special-offer window with up to two bank goods and defines the records that
 * describe an offer. offerType reads an offer's level, spend, text, duration and window from JSON.
 * SpecWindow fills its item slots from the goods whose page matches, then redraws a countdown bar
 * once a second from SpecialOffer.instance. Each SpecialItem shows one good's currencies, price
 * and bonus slots and starts a purchase on click. SpecCloser hides the current offer.
 */
using UnityEngine;
public class virtualBonus
{
	public string name;
	public int count = 0;
	/// <summary>
	/// A bonus is a name with an amount; SpecialItem skips the names "ruby" and "coin" when filling
	/// its bonus slots.
	/// </summary>
	public virtualBonus(string pName, int pCount){
		name = pName;
		count = pCount;
	}
}
[System.Serializable]
public class offerType
{
	public string name;
	public SpecWindow window;
	public int offerTime = 3600; // 1 hours
	
	public int LevelStart;
	public float minPayed;
	public string offerText;
	public bool net = false;
	
	/// <summary>
	/// Offers built this way keep net false, so SpecialOffer treats them as local offers.
	/// </summary>
	public offerType()
	{
	}
	public offerType(Prime31.JsonObject data)
	{
		upDate(data);
	}
	
	/// <summary>
	/// Any key missing from the JSON falls back to a default: level 5, paid 0, the text
	/// "Super\rOff" and 3600 seconds. Only "name" is required.
	/// </summary>
	public void upDate(Prime31.JsonObject data)
	{
		name = data["name"].ToString();
		
		if(data.ContainsKey("level"))
		{
			LevelStart = int.Parse(data["level"].ToString());
		}
		else
		{
			LevelStart = 5;
		}
		if(data.ContainsKey("payed"))
		{
			minPayed = float.Parse(data["payed"].ToString());
		}
		else
		{
			minPayed = 0;
		}
		if(data.ContainsKey("text"))
		{
			offerText = data["text"].ToString();
		}
		else
		{
			offerText = "Super\rOff";
		}
		if(data.ContainsKey("time"))
		{
			offerTime = int.Parse(data["time"].ToString());
		}
		else
		{
			offerTime = 3600;
		}
		
		
		// Picks the first configured window whose object name contains the "window" value, "1" by
		// default, or the first offer's window if none matches.
		window = SpecialOffer.getWindow(data.ContainsKey("window") ? data["window"].ToString() : "1");
		// Setting net marks the record as server-sent, which checkGroup searches first.
		net = true;
	}
}
public class SpecCloser : MonoBehaviour
{
	void OnClick()
	{
		SpecialOffer.hideOffer();
	}
}

public class SpecWindow : MonoBehaviour
{
	public GameObject ItemsContainer;
	public UILabel title;
	public UILabel limiTime;
	
	public UISlicedSprite filler;
	public UISlicedSprite fillBg;
	
	public UILabel timeLabel;
	
	public SpecialItem item1;
	public SpecialItem item2;
	
	private float dt = 0;
	/// <summary>
	/// Counts frame time so the bar and label refresh at most once per second rather than every
	/// frame.
	/// </summary>
	private void Update(){
		dt += Time.deltaTime;
		if(dt > 1){
			dt --;
			long leftTime = SpecialOffer.instance.validThru - Clocks.time;
			if(leftTime < 0){
				leftTime = 0;
			}
			// Remaining share of the offer's full duration. For example, with 1800 of 3600 seconds
			// left and a background 314 wide, the filler is (314-14)*0.5 = 150 wide.
			float rate = (float)leftTime/(float)SpecialOffer.instance.offer.offerTime;
			Vector3 scale = filler.transform.localScale;
			scale.x = (fillBg.transform.localScale.x-14)*rate;
			filler.transform.localScale = scale;
			timeLabel.text = Clocks.secToStr(leftTime);
		}
	}
	/// <summary>
	/// Fills item1 from the first good whose page equals pPage and item2 from the last later match.
	/// </summary>
	public void Init(string pPage){
		Debug.Log (pPage);
		int item1index = -1;
		int item2index = -1;
		for(int i=0; i<BankAssets.virtualGoods.Count;i++){
			if(pPage == BankAssets.virtualGoods[i].page){
				if(item1index == -1){
					item1index = i;
				}else{
					item2index = i;
				}
			}
		}
		if(item2index > 0){
			item1.init(BankAssets.virtualGoods[item1index]);
			if(item2 != null){
				item2.init(BankAssets.virtualGoods[item2index]);
			}
		}else{
			item1.init(BankAssets.virtualGoods[item1index]);
			// A page with one good hides the second item left from an earlier page.
			if(item2 != null){
				item2.gameObject.SetActive(false);
			}
		}
		title.text 			= Language.GetValue("BANK_SPECIAL",string.Empty,string.Empty);
		limiTime.text 		= Language.GetValue("LIMITED_TIME",string.Empty,string.Empty);
		
		
		MimeniaFlurry.log("UI - Special Offer Opened", MimeniaFlurry.str(
			"Tab", pPage)
	             +MimeniaFlurry.userLevel()
	             +MimeniaFlurry.userCoins()
	             +MimeniaFlurry.userRubies()
	             +MimeniaFlurry.totalTime()
	             +MimeniaFlurry.levTime());
		
		// A second event carries the page in its name, so each tab can be counted on its own.
		MimeniaFlurry.log("UI - Special Offer Opened " + pPage,
		                 MimeniaFlurry.userLevel()
		                 +MimeniaFlurry.userCoins()
		                 +MimeniaFlurry.userRubies()
		                 +MimeniaFlurry.totalTime()
		                 +MimeniaFlurry.levTime());
		
		// With dt at 1, the next frame's Update passes the over-one-second check, so the timer
		// draws at once.
		dt = 1;
	}
	public bool visible
	{
		set
		{
			var showHideTweener = GetComponent<ShowHideTweener>();
			if(value)
			{
				// Input is disabled before the window appears; OnHide turns it back on.
				Control.Disable();
				gameObject.SetActive(true);
				if(showHideTweener)
				{
					showHideTweener.Show();
				}
			}
			else
			{
				// Without a tweener, OnHide runs at once; with one, hiding is left to the tweener.
				if(showHideTweener)
				{
					showHideTweener.Hide();
				}
				else
				{
					OnHide();
				}
			}
		}
		get
		{
			return gameObject.activeSelf;
		}
	}
	
	void OnHide()
	{
		gameObject.SetActive(false);
		Control.Enable();
	}
}
public class SpecialItem : MonoBehaviour
{
	public virtualGood myGood;
	
	public int mult;
	
	public UILabel count;
	public UILabel price;
	public UISprite currency;
	
	public UISprite currency2;
	public UILabel count2;
	
	public BankBonus[] bonuses;
	public UILabel BonusLabel;
	
	public UILabel exPrice;
	public UILabel exCount;
	public UISprite plus;
	
	/// <summary>
	/// Activates the slot and sets its currency sprite, count and localized price for the given
	/// good. It then lays out one or two currencies, fills the bonus slots and dims the slot if the
	/// good was already bought.
	/// </summary>
	public void init(virtualGood good){
		gameObject.SetActive(true);
		myGood = good;
		currency.spriteName = good.item;
		currency.MakePixelPerfect();
		count.text = good.count.ToString();
		price.text = Language.GetValue("MONEY"+BankAssets.moneySuffix,good.price.ToString(),good.OkPrice.ToString());
		if(exPrice != null){
			exPrice.text = good.exPrice.ToString();
		}
		if(exCount != null){
			exCount.text = myGood.count2;
		}
		if(currency2 != null){
			// With no second currency, the single icon and count move to x = -216. With two
			// currencies they sit at -392 to leave room for the plus sign and the second icon.
			if(good.item2 == string.Empty){
				currency2.gameObject.SetActive(false);
				currency.gameObject.transform.localPosition = new Vector3(-216, currency.gameObject.transform.localPosition.y, 0);
				count.gameObject.transform.localPosition = new Vector3(-216, count.gameObject.transform.localPosition.y, 0);
				if(count2 != null){
					count2.gameObject.SetActive(false);
				}
				if(plus != null){
					plus.gameObject.SetActive(false);
				}
			}else{
				currency.gameObject.transform.localPosition = new Vector3(-392, currency.gameObject.transform.localPosition.y, 0);
				count.gameObject.transform.localPosition = new Vector3(-392, count.gameObject.transform.localPosition.y, 0);
				currency2.spriteName = good.item2;
				currency2.MakePixelPerfect();
				currency2.gameObject.SetActive(true);
				if(count2 != null){
					count2.gameObject.SetActive(true);
				}
				if(plus != null){
					plus.gameObject.SetActive(true);
				}
			}
		}
		if(count2 != null){
			count2.text = myGood.count2;
		}
		
		BonusLabel.text = Language.GetValue("MEGA_BONUS",string.Empty,string.Empty);
		
		int index = 0;
		foreach(virtualBonus vb in good.bonuses){
			if(vb.name != "ruby" && vb.name != "coin" && bonuses.Length > index){
				bonuses[index].gameObject.SetActive(true);
				bonuses[index++].init(vb);
			}
		}
		// Slots left over from an earlier good are hidden.
		for(int i = index; i < bonuses.Length; i++){
			bonuses[i].gameObject.SetActive(false);
		}
		// Padding both strings with spaces matches whole tags only, so tag "pack1" does not match
		// a bought list of "pack10".
		if((" "+Profile.Buyed()+" ").Contains(" "+myGood.tag+" ")){
			// A bought good loses its collider so OnClick cannot fire, and it is drawn at half
			// alpha.
			collider.enabled = false;
			setAlpha(0.5f);
		}else{
			collider.enabled = true;
			setAlpha(1);
		}
	}
	void setAlpha(float alpha){
		UIPanel panel = GetComponent<UIPanel>();
		if(panel != null){
			panel.alpha = alpha;
		}
		UIPanel[] panels = GetComponentsInChildren<UIPanel>();
		foreach(UIPanel childPanel in panels){
			childPanel.alpha = alpha;
		}
	}
	
	/// <summary>
	/// Stores the good on the bank before purchasing, keyed by its tag.
	/// </summary>
	void OnClick(){
		Debug.Log ("Buying "+myGood.tag+" pack");
		GUID.instance.Bank.buyingItem = myGood;
		SpecialOffer.instance.purchase(myGood.tag);
	}
}
