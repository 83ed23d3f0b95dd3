/*
 * Shows the level-up reward window. Turning visible on pays the level's bonus, fills the labels
 * and item slots through init, and plays the ShowHideTweener if one is attached. Turning it off
 * retimes running garden beds, posts either a level message or the score, and hides the window.
 * OnHide then runs, either directly or, with a tweener, after its hide animation sends it. Control
 * stays disabled from show until OnHide.
 */
using UnityEngine;

public class LUWindow : MonoBehaviour
{
	public LUItemsContainer cont;
	public UILabel levelName;
	public UILabel coinBonus;
	public UILabel rubyBonus;

	public UICheckbox checker;
	public GameObject loginButton;

	public UILabel congrats;
	public UILabel reward;
	public UILabel share;
	public UILabel newstuff;
	public UILabel connect;
	public UILabel close;

	public bool visible
	{
		get { return gameObject.activeSelf; }
		set
		{
			ShowHideTweener sht = GetComponent<ShowHideTweener>();
			if (value)
			{
				NGUITools.SetActive(gameObject, true);
				Control.Disable();

				// Bonus items are granted here, once per show; init only displays the same bonus.
				// With a live connection one extra ruby is added, and init shows it in the ruby
				// label.
				ItemPrice[] bonus = PlayerExperience.getBonus(Player.instance.level);

				foreach (ItemPrice item in bonus)
					PlayerItems.AddItem(item.typeName, item.count);

				if (WrapperBase.instance.connectionValid())
				{
					PlayerItems.AddItem("ruby", 1);
				}

				init();
				if (sht)
					sht.Show();
			}
			else
			{
				// Runs only when the window was open. Each bed still counting down is set to the
				// current time with a staggered delta: the first gets -1.57, the second -1.64.
				if (gameObject.activeSelf && Player.instance.level > 3)
				{
					//fix for a bug with gardenbed
					var beddies = PlayerEntities.GetEntities<EntityGardenBed>(EntityTypes.GARDENBED);

					int i = 0;
					foreach (var item in beddies)
					{
						if (item.currentTimer > Clocks.time)  
						{ 
							i++;
							item.currentTimer = Clocks.time;
							item.myDeltaTime = -1.5f - i * 0.07f;
						}
					}
				}
				
				if (checker != null && checker.isChecked)
				{
					WrapperBase.instance.doPost(
						"new level",
						Language.GetValue("POST_NEW_LEVEL", Player.instance.level.ToString()),
						Language.GetValue("PICTURE_LEVEL"), Language.GetValue("LINK_LEVEL"),
						Language.GetValue("LINK_LEVEL_NAME"), Language.GetValue("LINK_LEVEL_CAPTION"),
						Language.GetValue("LINK_LEVEL_DESCRIPTION"));
				}
				else
				{
					WrapperBase.instance.PostScore();
				}
				if (sht)
					sht.Hide();
				else
					OnHide();
			}
		}
	}

	public void init()
	{
		levelName.text = Language.GetValue("NEW_LEVEL", Player.instance.level.ToString());

		congrats.text = Language.GetValue("CONGR");
		reward.text = Language.GetValue("LVL_REW");
		share.text = Language.GetValue("SHARE");
		newstuff.text = Language.GetValue("NEW_STUFF");
		connect.text = Language.GetValue("CONNECT_LVL");
		close.text = Language.GetValue("LVL_CLOSE");

		var avail = ShopTable.nowAvail(Player.instance.level);
		var newprod = Entities.getNewProduction(Player.instance.level);

		cont.numItems = avail.Count + newprod.Count;

		if (WrapperBase.instance.connectionValid())
		{
			loginButton.SetActive(false);
            // Sharing is pre-ticked only above level 4: level 5 starts checked, level 4 unchecked.
            if (Player.instance.level > 4)
            {
                checker.isChecked = true;
            }
            else
            {
                checker.isChecked = false;
            }
			checker.gameObject.SetActive(true);

			cont.transform.localPosition = new Vector3(cont.transform.localPosition.x, 45.5f, -5);
		}
		else
		{
			loginButton.SetActive(true);

			checker.startsChecked = false;
			checker.gameObject.SetActive(false);

			// Without a connection the checkbox is hidden and the item list moves down from 45.5
			// to -30.
			cont.transform.localPosition = new Vector3(cont.transform.localPosition.x, -30, -5);
		}

		var hPool = cont.getItems();

		coinBonus.text = "0";
		// When connected the ruby label defaults to "+1" even if the level gives no rubies; a ruby
		// bonus of 2 then shows "+3".
		rubyBonus.text = WrapperBase.instance.connectionValid() ? "+1" : "0";

		ItemPrice[] bonus = PlayerExperience.getBonus(Player.instance.level);

		foreach (ItemPrice item in bonus)
		{
			if(item.typeName == "coin")
				coinBonus.text = "+"+item.count;
			else if (item.typeName == "ruby")
			{
				if (WrapperBase.instance.connectionValid())
				{
					rubyBonus.text = "+" + (item.count + 1);
				}
				else
				{
					rubyBonus.text = "+" + item.count;
				}
			}
		}

		// Shop items fill slots from index 0. New production items take the remaining slots with
		// count 0, stopping once the pool is full.
		int i = 0;
		foreach (var av in avail)
			hPool[i++].init(av.Key, av.Value);

		foreach (var av in newprod)
		{
			if (hPool.Count > i)
				hPool[i++].init(av, 0);
		}
	}

	void getItems()
	{

	}

	void OnHide()
	{
		Control.instance.closeAllInterfaces();
		Player.wasLevelUp();

		// Because of this check, repeated calls deactivate, refresh the queue list and re-enable
		// Control only once.
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
			GUID.instance.facedQList.init();
			Control.Enable();
		}
	}
}
