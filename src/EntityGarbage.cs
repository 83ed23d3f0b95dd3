/*
 * Represents a removable obstacle whose one action is harvest. Paying the next state's required
 * items grants the current state's drops and advances the state. Three seconds later a destroy
 * effect spawns, and 0.75 seconds after that the entity is destroyed. The same destruction also
 * starts when an animation completes while the state is HARVEST. Serialize stores only position,
 * asset, ID and territory, and caches the result until changed is set.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class EntityGarbage : EntityBase
{
	public override void AfterWake()
	{
		WhoAmI = EntityTypes.TREE;
		if (player != null)
			player.AnimationComplete += new AnimationCompleteHandler(OnAnimationComplete);
	}
	
	private void Start()
	{
		if (Profile.loaded)
			lounch();
	}
	
	public override void Show()
	{
		if (texturedObject != null)
			if (!texturedObject.activeSelf)
				texturedObject.SetActive(true);
	}
	
	public override void Hide()
	{
		if (texturedObject != null)
			if (texturedObject.activeSelf)
				texturedObject.SetActive(false);
	}

	private void OnAnimationComplete()
	{
		if (currentState != null && currentState.plaintState == PlaintState.HARVEST)
		{
			// Unsubscribing first stops later animation completions from starting a second
			// destroyer.
			player.AnimationComplete -= OnAnimationComplete;
			StartCoroutine(destroyer());
		}
	}
	
	IEnumerator destroyer()
	{
		Entities.addDel(ID);
		GameObject destroyEffect = Effects.Spawn("destroy", transform.position);
		// Waits long enough for the effect to play before the entity and the effect are removed.
		yield return new WaitForSeconds(0.75f);   
		StopAllCoroutines();      
		Entities.DestroyEntity(gameObject);
		Destroy (destroyEffect);
	}
	
	IEnumerator delayerdDestroyer()
	{
		yield return new WaitForSeconds(3);
		StartCoroutine(destroyer());
	}


	public override JSONObject Serialize()
	{
		// No data is written while Player.instance exists. Otherwise the cached object is reused
		// until changed is set.
		if(Player.instance != null)
			return null;
		if(serialized != null && !changed)
			return serialized;

		serialized = new JSONObject(JSONObject.Type.OBJECT);
		serialized.AddField("X", transform.position.x);
		serialized.AddField("Z", transform.position.z);
		serialized.AddField("asset", gameObject.name);
		serialized.AddField("ID", ID);
		if(territory_id > 0)
			serialized.AddField("terrID", territory_id);
		return serialized;
	}
		
	public override void LoadParameters(JSONObject data)
	{
		gameObject.name = data.GetField("asset").str;
		if (data.HasField("ID"))
			ID = data.GetField("ID").str;
		// positionX/positionZ are read first and X/Z override them, while the current Y is kept.
		// territoryNumber takes priority over terrID, and the default is 0.
		if (data.HasField("positionX"))
			transform.position = new Vector3(data.GetField("positionX").n,transform.position.y,data.GetField("positionZ").n);
		if (data.HasField("X"))
			transform.position = new Vector3(data.GetField("X").n,transform.position.y,data.GetField("Z").n);
		if (data.HasField("territoryNumber"))
			territory_id = (int)data.GetField("territoryNumber").n;
		else if(data.HasField("terrID"))
			territory_id = (int)data.GetField("terrID").n;
		else
			territory_id = 0;
		AttachToParent();
	}
	
	public override void lounch(bool forcibly = false)
	{
		// Runs only once, whatever forcibly is. It always starts from the default state and plays
		// the first view of its first situation.
		if (lounched)
			return;
		lounched = true;
		currentState = GetStateByName(defaultState);
		if(currentState != null)
			playAnimation(currentState.situations[0].views[0]);
		else
			Debug.LogError("not found state [" + defaultState + "] in " + gameObject.name);
		AttachToParent();
	}

	public override PlaintState ActionState()
	{
		if(currentState == null || currentState.plaintState == PlaintState.NONE)
			return PlaintState.NONE;
		else if(currentState.plaintState == PlaintState.EMPTY)
			return PlaintState.EMPTY;
		else if(currentState.plaintState == PlaintState.READY)
			return PlaintState.READY;
		return PlaintState.GROW;
	}
	
	public override bool setJob(string pName)
	{
		return false;
	}
	
	public override bool IsReadyForDrop(DropType dropType = DropType.FIELD)
	{
		// Only FIELD drops count, and only when the state has items. If storage is full, the store
		// prompt is shown.
		if (dropType == DropType.FIELD && currentState.dropItems.Length > 0)
		{
			if (EntityStorage.instance.canAccommodate(currentState.dropItems))
			{
				return true;
			}
			else
			{
				GUID.instance.ShowStoreInc();
				return false;
			}//can not accommodate
		}
		return false;
	}
	
	public override void harvest()
	{
		EntityStateType newState = GetStateByName(currentState.nextState);
		if (newState != null)
		{
			// The cost is paid and the drops are rolled before the state advances. Destruction
			// then follows through delayerdDestroyer.
			if (PlayerItems.Enought(newState.requiredItems))
			{
				foreach (var price in newState.requiredItems)
				{
					PlayerItems.RemoveItem(price.typeName, price.count, gameObject, "harvest");
				}
				foreach (EntityDropItem drop in currentState.dropItems)
				{
					if (UnityEngine.Random.Range(0, 100) < drop.chance)
					{
						int count = UnityEngine.Random.Range(drop.minCount, drop.maxCount + 1);
						dropItem(drop.itemType, count, "Harvest");
					}
				}
				Traning.changeState(EnableAction.ENTITY_HARVEST);
				NextState();
				StartCoroutine(delayerdDestroyer());
			}
			else {
				GUID.instance.notEnought(newState.requiredItems, this, newState.name);
			}
		}
	}
	
	public override void boost()
	{
	}
	
	public override int boostPrice()
	{
		return 0;
	}
	
	public override void ChangeState(string stateName)
	{
		currentState = GetStateByName(stateName);
		player.playAnimation(currentState.situations[0].views[0]);
		// Zeroing the timer matters because garbage has no countdown. The quest check here passes
		// true, unlike the fruit's.
		currentTimer = 0;
		if (Profile.loaded && GUID.instance != null && Traning.isEnabled(EnableAction.QUEST_CHECK))
			GUID.instance.facedQList.checkAll(true);
	}
	
	public override void NextState() 
	{
		ChangeState(currentState.nextState);
	}
	
	public override bool revert { get; set; }
	
	public override void stop() {}

	public override void AttachToParent()
	{
		// Parents the entity under PlayerEntities only if it has no parent yet, so an existing
		// parent is kept.
		if (myTrans.parent == null) {
			myTrans.parent = PlayerEntities.instance.gameObject.transform;
		}
	}

	public override void ChangeViewState(AnimationSituation pSituation)
	{
		return;
	}

	public override void placed()
	{
		afterPlaced ();
	}

	public override void OnClick()
	{
		ShowMenu();
	}
	
	public override void ShowMenu()
	{
		Control.ShowSimpleMenu(this);
	}
}
