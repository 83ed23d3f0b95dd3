/*
 * Shows a building's current job and its queue of pending jobs, and offers buying more queue slots
 * and boosting the current job. init must run first: it stores the entity that Update and the
 * purchase code read, fills mainItem from the entity's current state and each slot from jobStack,
 * and, when tweening, sets up the extend button and animates in. Setting slotCount resizes and
 * recenters the panel, and buySlot raises the entity's slot count and calls init again so the
 * whole menu rebuilds.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskMenu : MonoBehaviour
{
	public Transform	Background;
	public Transform	Label;
	public TaskItemsContainer	TaskItems;
	public TaskItem	mainItem;
	public RubyButton	extendButton;
	public UILabel 		boostPrice;
	public UISprite		rubyIcon;

	EntityBase myEntity;	// Our parent EntityBase

	public static TaskMenu instance;
	public void init(EntityBase es, bool showTween = true)
	{
		instance = this;
		myEntity = es;

		// Runs the slotCount setter, which sets the container's item count and resizes the
		// background before getItems is called below.
		slotCount = es.stackSlotAvail;

		List<TaskItem> m_aItems = TaskItems.getItems();
		
		// If we're in the tutorial, suppress description of what the building is doing
		Label.gameObject.SetActive(!Traning.Active);
		mainItem.timeLabel.gameObject.SetActive(!Traning.Active);
		
		if(es.currentState != null)
		{
			mainItem.setSprite (es.currentState.iconName);
			// Remaining time is the entity's finish timer minus the current clock time.
			mainItem.time = es.currentTimer-Clocks.time;
			mainItem.ShowButton();

			int dropCount = es.currentState.dropCount();
			
			if(dropCount > 1)
			{
				mainItem.count.gameObject.SetActive(true);
				mainItem.x.gameObject.SetActive(true);
				mainItem.count.text = dropCount.ToString();
			}
			else
			{
				mainItem.count.gameObject.SetActive(false);
				mainItem.x.gameObject.SetActive(false);
			}
		}
		else
			mainItem.setSprite (string.Empty);

		Label.GetComponent<UILabel>().text = Language.GetValue(es.gameObject.name, string.Empty, string.Empty);
		////////////////////
		// Create the  items
		////////////////////
		int i;
		for(i = 0; i < m_aItems.Count; i++)
		{
			// Slots past the end of jobStack, or every slot when it is null, are cleared and their
			// counts hidden.
			if(es.jobStack != null && i < es.jobStack.Count)
			{
				m_aItems[i].setSprite (es.jobStack[i]);
				EntityStateType	jobState;
				jobState = es.GetStateByName(es.jobStack[i]);
				int dropCount = jobState.dropCount();
				if(dropCount > 1)
				{
					m_aItems[i].count.gameObject.SetActive(true);
					m_aItems[i].x.gameObject.SetActive(true);
					m_aItems[i].count.text = jobState.dropCount().ToString();
				}
				else
				{
					m_aItems[i].count.gameObject.SetActive(false);
					m_aItems[i].x.gameObject.SetActive(false);
				}
			}
			else
			{
				m_aItems[i].setSprite (string.Empty);
				m_aItems[i].count.gameObject.SetActive(false);
				m_aItems[i].x.gameObject.SetActive(false);
			}
		}
		
		if(showTween)
		{
			// Extended option
			initSlotUp();

			// Animate in
			ShowHideTweener	sht  = GetComponent<ShowHideTweener>();
			if(sht)
				sht.Show();
		}
	}
	
	void initSlotUp()
	{
		// Update the button
		if(extendButton != null)
		{
			NGUITools.SetActive(extendButton.gameObject, slotCount < myEntity.StackSlotMax);

			// Cost doubles with each slot above the base, e.g. base 2 and 4 slots gives 2^2*10 =
			// 40 rubies.
			int	price = (int)Mathf.Pow(2, slotCount-myEntity.stackSlotBase)*10;
			if(price < 0)
				price = 10;
			extendButton.init("expand", 1, price);
			// Removing before adding keeps exactly one buySlot handler however many times init
			// runs.
			extendButton.ClickEvent -= buySlot;
			extendButton.ClickEvent += buySlot;
		}
	}
	
	private int slotCount
	{
		get
		{
			return TaskItems.numItems;
		}
		set
		{
			int adjust = 1;
			// adjust reserves one extra cell of width while more slots can be bought; at
			// StackSlotMax it drops to zero.
			if(myEntity.StackSlotMax <= value)
				adjust = 0;
			TaskItems.numItems = value;
			// For 5 slots below max the width is (2+1)*CellWidth+373.
			Background.localScale = new Vector3( (Mathf.Floor(value/2f) + adjust) * TaskItems.CellWidth + (373),
			                                    Background.localScale.y, 1);
			Label.localPosition = new Vector3(Background.localScale.x / 2, Label.localPosition.y, 0);
			// Shifting left by half the background width keeps the menu centered on its anchor.
			transform.localPosition = new Vector3(-Background.localScale.x / 2, transform.localPosition.y, 0);
		}
	}
	
	List<TaskItem> getSlots()
	{
		return TaskItems.getItems();
	}
	
	// Called by the RubyButton - Increase our slot count
	void buySlot()
	{
		MimeniaFlurry.log("Monetization - Additional Production Slot Purchase",
		 				MimeniaFlurry.str("Building ID", myEntity.name) + MimeniaFlurry.num("Slot ID", slotCount) +
		 				MimeniaFlurry.num("Rubies", extendButton.price) + MimeniaFlurry.userLevel() + MimeniaFlurry.userCoins() +
		 				MimeniaFlurry.userRubies() + MimeniaFlurry.totalTime() + MimeniaFlurry.levTime());
		MimeniaFlurry.log("Monetization - Additional Production Slot Purchase - " + myEntity.name,
		 				MimeniaFlurry.num("Slot ID", slotCount) + MimeniaFlurry.num("Rubies", extendButton.price) +
		 				MimeniaFlurry.userLevel() + MimeniaFlurry.userCoins() + MimeniaFlurry.userRubies() +
		 				MimeniaFlurry.totalTime() + MimeniaFlurry.levTime());
		
		myEntity.stackSlotAvail++;
		slotCount++;
		// Re-running init with the tween reprices the extend button and hides it once the maximum
		// is reached.
		init(myEntity);	
	}

	// Boost
	public void doBoost()
	{
		if(myEntity)
			myEntity.boost();
		Control.instance.closeAllInterfaces();
	}
	
	void Update()
	{
		string	bp = myEntity.boostPrice().ToString();
		
		// A zero price shows the localized FREE text and hides the ruby icon.
		if(bp == "0")
		{
			boostPrice.text = Language.GetValue("FREE", string.Empty, string.Empty);
			if(rubyIcon.gameObject.activeSelf)
				rubyIcon.gameObject.SetActive(false);
		}
		else
		{
			// Pads the price to at least four characters, so "25" becomes "25  ".
			while(bp.Length < 4)
				bp += " ";
			
			boostPrice.text = bp;
			if(!rubyIcon.gameObject.activeSelf)
				rubyIcon.gameObject.SetActive(true);
		}
	}
}
