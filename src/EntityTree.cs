/*
 * Grows fruit entities on a tree, seating each on one of the tree's child positioner slots until
 * the tree's fruit allowance is used up, and then turns it into a dead plant. lounch starts the
 * Adder coroutine, which adds one fruit every 0.1 seconds while addFruit accepts. Each fruit is
 * created from itemName's prefab, bound to the tree by firstInit and seated by findPlaceForMe.
 * harvestFruit frees the fruit's slot, counts it against the allowance and tries to refill.
 * harvest charges the next state's requirements and rolls the current state's drops; a HARVEST
 * state schedules the tree's destruction, and Serialize and LoadParameters keep its position, ID,
 * territory and state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EntityTree : EntityBase
{
	public string itemName;
	/// <summary>
	/// Filled from all child positioners, inactive ones too; busy and myObject mark which fruit
	/// holds a slot.
	/// </summary>
	private positioner[] places;
	public GameObject leafs;
	/// <summary>
	/// Largest ground distance from the cursor hit at which getElementAtPoint accepts a fruit.
	/// </summary>
	public float ActivateDistance = 0.25f;
	public LayerMask collisionMask;
	/// <summary>
	/// Fruit currently on the tree; compared against the remaining allowance and StackSlotMax.
	/// </summary>
	List<EntityBase> items = new List<EntityBase>();

	public override void Show()
	{
		if(texturedObject!=null && !texturedObject.activeSelf)
		{
			texturedObject.SetActive(true);
		}
	}
	
	public override void Hide()
	{
		if(texturedObject!=null && texturedObject.activeSelf)
		{
			texturedObject.SetActive(false);
		}
	}

	void Start()
	{
		// A saved tree starts here; a bought one starts once placed, so the shop's preview grows none.
		if (Profile.loaded && shopItem == null)
			lounch(false);
	}

	public override void AfterWake ()
	{
		WhoAmI = EntityTypes.PADDOCK;
		places = GetComponentsInChildren<positioner>(true);
	}

	/// <summary>
	/// Waits out the first situation's PlayTime, spawns the destroy effect, then removes the tree
	/// one second later.
	/// </summary>
	IEnumerator destroyer()
	{
		yield return new WaitForSeconds(currentState.situations[0].PlayTime);
		Effects.Spawn("destroy", transform.position);
		yield return new WaitForSeconds(1f);
		Entities.DestroyEntity(gameObject);
	}

	/// <summary>
	/// The requirements come from the next state, not the current one. If they are short, nothing
	/// is charged or dropped and the not-enough prompt names the next state; with no next state,
	/// nothing happens.
	/// </summary>
	public override void harvest ()
	{
		EntityStateType nextState = GetStateByName(currentState.nextState);
		if(nextState!=null)
		{
			if(PlayerItems.Enought(nextState.requiredItems))
			{
				foreach(ItemPrice price in nextState.requiredItems)
				{
					PlayerItems.RemoveItem(price.typeName, price.count, gameObject, "harvest");
				}
				foreach(EntityDropItem item in currentState.dropItems)
				{
					if(UnityEngine.Random.Range(0,100)<item.chance)
					{
						int count = UnityEngine.Random.Range(item.minCount, item.maxCount + 1);
						dropItem(item.itemType, count, "Harvest");
					}
				}
				Traning.changeState(EnableAction.ENTITY_HARVEST,null);
				NextState();
			}
			else
			{
				GUID.instance.notEnought(nextState.requiredItems, this, nextState.name);
			}
		}
	}

	public override void AttachToParent()
	{
		if(myTrans.parent == null)
			myTrans.parent = PlayerEntities.instance.gameObject.transform;
	}

	/// <summary>
	/// Left empty because ChangeState plays the first view itself.
	/// </summary>
	public override void ChangeViewState(AnimationSituation pSituation)
	{
	}

	public override bool revert {
		get;
		set;
	}

	public override void placed()
	{
		lounch (false);
		afterPlaced ();
	}

	public override void stop()
	{
		lounched = false;
		currentState = null;
		currentSituation = null;
	}

	/// <summary>
	/// A tree saved in the "dead" state goes straight to dead; any other state starts adding fruit.
	/// </summary>
	public override void lounch(bool forcibly=false){
		if(currentState==null)currentState=GetStateByName(defaultState);

		if(currentState.name=="dead")
		{
			makeMeDead ();
		}
		else
		{
			StartCoroutine(Adder());
		}
	}

	/// <summary>
	/// For example, three free slots give three fruits over about 0.3 seconds, and then addFruit
	/// refuses and the coroutine ends.
	/// </summary>
	IEnumerator Adder()
	{
		while(addFruit()){
			yield return new WaitForSeconds(0.1f);
		}
	}

	#region EntiryAPI
	
	public bool sow(string plaintName)
	{
		ChangeState(plaintName);
		return true;
	}

	public override bool IsReadyForDrop(DropType dropType=DropType.FIELD)
	{
		return (dropType == DropType.FIELD && currentState.plaintState == PlaintState.READY);
	}

	public override PlaintState ActionState()
	{
		if(currentState.plaintState == PlaintState.READY) return PlaintState.READY;
		return PlaintState.NONE;
	}

	public override bool setJob(string pName)
	{
		bool result = false;
		if(currentState!=null && currentState.plaintState == PlaintState.EMPTY)
		{
			result = sow(pName);
		}
		return result;
	}

	/// <summary>
	/// Clears every slot holding obj, so a fruit never keeps a stale slot.
	/// </summary>
	private void removeFromPlaces(GameObject obj)
	{
		positioner p = null;
		if(places!=null)
			for(int i=0; i<places.Length; i++)
			{
				p = places[i];
				if(p.busy && p.myObject==obj)
				{
					p.busy = false;
					p.myObject = null;
				}
			}	
	}
	
	private bool haveFreePlace()
	{
		if(places==null)return false;
		if(places.Length<1)return false;
		foreach(positioner p in places)
		{
			if(p!=null && !p.busy) return true;
		}
		return false;
	}
	
	/// <summary>
	/// Starts at a random slot from 0 to Length-2, since the integer Range excludes its maximum,
	/// then walks forward, wrapping to 0, and visits each slot once until back at start. Fruit in
	/// the back half of the slots are mirrored: with 4 slots, indices 2 and 3 get revert set.
	/// </summary>
	private void findPlaceForMe(EntityBase entity)
	{
		removeFromPlaces(entity.gameObject);
		positioner p = null;
		if(places!=null)
		{
			
			for(int start = Random.Range(0, places.Length-1), index=-1; 
			    start != index % places.Length; 
			    index++)
			{
				if(index==-1)index=start;
				if(index>=places.Length)index=0;
				
				p = places[index];
				if(!p.busy)
				{
					p.busy = true;
					p.myObject = entity.gameObject;
					entity.transform.localPosition = p.gameObject.transform.localPosition;
					entity.texturedObject.SetActive(true);
					entity.revert = index*2>=places.Length;
					break;
				}
			}
		}		
	}	

	public override int boostPrice()
	{
		return 0;
	}
	
	public override void boost()
	{
	}

	public override void NextState()
	{
		if(currentState == null) return;
		if(currentState.nextState!=string.Empty)
		{
			if(currentState.nextState==currentState.name)
				return;
			ChangeState(currentState.nextState);
		}
	}

	/// <summary>
	/// Unlike NextState, this does not ignore the current name, so the timer and situation are
	/// reset even for the same state; a HARVEST state also starts the destroyer.
	/// </summary>
	public override void ChangeState(string stateName)
	{
		if(states.Length == 0) return;
		
		currentState = GetStateByName(stateName);
		currentTimer = 0;
		currentSituation = null;
		if(Profile.loaded && GUID.instance!=null && Traning.isEnabled(EnableAction.QUEST_CHECK)) GUID.instance.facedQList.checkAll(true);
		if(currentState!=null && currentState.plaintState == PlaintState.HARVEST)
		{
			StartCoroutine(destroyer());
		}
		if(currentState.situations!=null && currentState.situations.Length>0 &&
		   currentState.situations[0].views!=null && currentState.situations[0].views.Length>0)
			player.playAnimation(currentState.situations[0].views[0], 0);
	}

	/// <summary>
	/// Parenting comes before seating because findPlaceForMe copies the slot's local position,
	/// which only lines up once the fruit is a child of the tree.
	/// </summary>
	private void firstInit(EntityBase pEntity)
	{
		if(pEntity)
		{
			pEntity.myBuildingObject = this;
			pEntity.movable = false;
			pEntity.lounch(false);
			pEntity.transform.parent = gameObject.transform;
		}
		findPlaceForMe(pEntity);
	}
	
	/// <summary>
	/// Hides the leaves and retypes the entity as DEADPLANT before switching to the "dead" state.
	/// </summary>
	private void makeMeDead()
	{
		if(leafs!=null)leafs.gameObject.SetActive (false);
		WhoAmI = EntityTypes.DEADPLANT;
		ChangeState("dead");
	}
	
	/// <summary>
	/// Counts one more drop against the allowance; the tree dies only when no fruit can be added
	/// and none is left on it.
	/// </summary>
	public void harvestFruit(EntityBase fruit)
	{
		items.Remove(fruit);
		removeFromPlaces(fruit.gameObject);
		currentState.droppedCount ++;
		if(!addFruit())
			if(items.Count<1)makeMeDead();
	}
	
	/// <summary>
	/// Refuses when the remaining allowance does not exceed the fruit already shown, for example
	/// countCanDrop 6, dropped 4 and 2 on the tree, or when StackSlotMax is reached or no slot is
	/// free.
	/// </summary>
	private bool addFruit()
	{
		if((currentState.countCanDrop-currentState.droppedCount)<=items.Count || 
		   items.Count>=StackSlotMax || 
		   !haveFreePlace())
			 return false;
        GameObject newFruit =  (GameObject)Object.Instantiate(Entities.GetEntityPrefab(itemName).gameObject);
        // Strips Unity's clone suffix so the fruit carries its prefab's name.
        newFruit.name = newFruit.name.Replace("(Clone)", string.Empty);
        EntityBase fruit = newFruit.GetComponent<EntityBase>();
		items.Add(fruit);
		firstInit(fruit);
	    return true;
	}
	
	/// <summary>
	/// Adopts an existing fruit, adding it to items only if it is not already there.
	/// </summary>
	public void added(EntityBase fruit)
	{
		if(!items.Contains(fruit))items.Add(fruit);
		firstInit(fruit);
	}
	#endregion

	/// <summary>
	/// The shop's preview copy saves nothing, and a stored serialized object is returned as is.
	/// Only X and Z are written, and terrID only when positive; state values only when a state is
	/// named.
	/// </summary>
	public override JSONObject Serialize()
	{
		string stateName = string.Empty;
		if(currentState!=null)
			stateName = currentState.name;
		if(shopItem!=null && shopItem.name == name)return null;
		// fix with existed serialized string
		if(serialized != null)return serialized;
		JSONObject jsonData = new JSONObject(JSONObject.Type.OBJECT);
		jsonData.AddField("X", transform.position.x);
		jsonData.AddField("Z", transform.position.z);
		jsonData.AddField("asset", gameObject.name);
		jsonData.AddField("ID", ID);
        if (territory_id > 0)
            jsonData.AddField("terrID", territory_id);
		if(stateName != string.Empty)
		{
			jsonData.AddField("state", stateName);
			jsonData.AddField("stateVals", currentState.serialize());
		}
		return jsonData;
	}

	/// <summary>
	/// positionX/positionZ are read first, and X/Z then win when both are present; territoryNumber
	/// is preferred over terrID, with 0 when neither is there. The state is restored but not
	/// launched here.
	/// </summary>
	public override void LoadParameters(JSONObject data)
	{
		string stateName = string.Empty;
		if(data.HasField("state"))stateName = data.GetField("state").str;
		stop();
		if(data.HasField("ID")) ID = data.GetField("ID").str;
		AttachToParent();
		if(data.HasField("positionX")) transform.position = new Vector3(data.GetField("positionX").n, transform.position.y, 
		                                                                data.GetField("positionZ").n);		
		if(data.HasField("X")) transform.position = new Vector3(data.GetField("X").n, transform.position.y, 
		                                                                data.GetField("Z").n);
        if (data.HasField("territoryNumber"))
            territory_id = (int)data.GetField("territoryNumber").n;
        else if (data.HasField("terrID"))
            territory_id = (int)data.GetField("terrID").n;
        else
            territory_id = 0;
		if(stateName != string.Empty)
		{
			currentState = GetStateByName(stateName);
			currentSituation = null;
			if(data.HasField("stateVals") && currentState != null)
				currentState.unserialize(data.GetField("stateVals"));
		}
	}

	/// <summary>
	/// With fruit on the tree, the menu goes to the fruit nearest the cursor; a bare tree shows its
	/// own menu.
	/// </summary>
	public override void OnClick ()
	{
		IsoCameraMove.SetTarget(transform.position);
		if(items.Count>0)
		{
			EntityBase currentSelected = getNearest();
			if(currentSelected == null) return;
			Control.instance.ChangeCurrentTarget(currentSelected.gameObject);
			currentSelected.ShowMenu();
		} else
		ShowMenu ();
	}

	/// <summary>
	/// Casts the mouse ray onto the ground mask up to 100 units and returns the fruit nearest the
	/// hit point, or null when the ray misses.
	/// </summary>
	EntityBase getNearest()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		EntityBase curr = null;
		float distance = float.MaxValue;
		
		if(Physics.Raycast (ray, out hit, 100, Control.instance.groundMask))
		{
			foreach(EntityBase fruit in items)
			{
				float cdist = Vector3.Magnitude(hit.point-fruit.transform.position);
				if(cdist<distance || curr == null)
				{
					distance = cdist;
					curr = fruit;
				}	
			}
		}
		return curr;
	}

	public override void ShowMenu()
	{
		Control.ShowSimpleMenu(this);
	}

	/// <summary>
	/// Works from the current mouse position: returns the first fruit in pState within
	/// ActivateDistance of the ground hit, and a bare tree returns itself even when the ray misses.
	/// </summary>
	public override EntityBase getElementAtPoint (Vector3 pPoint, PlaintState pState)
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;

		if(Physics.Raycast (ray, out hit, 100, Control.instance.groundMask))
		{
			foreach(EntityBase fruit in items)
			{
				if(fruit.ActionState()==pState)
				{
					float dist = Vector3.Magnitude(hit.point-fruit.transform.position);
					if(dist<ActivateDistance)
					{
						return fruit;
					}
				}
			}
		}
		if(items.Count < 1) return this;
		return null;
	}
}
