using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Base of every farm entity. It holds the state table and the running state, the timer (an
/// absolute Clocks.time, see lounch of the subclasses), the link to the map and to a parent
/// building, and answers the clicks Control sends through iClickable. The state machine itself
/// (ChangeState, NextState, TimerEnd) lives in each subclass.
/// </summary>
public abstract class EntityBase : MonoBehaviour, iClickable
{
	public EntityTypes WhoAmI;
	public EntityStateType[] states;
	public string defaultState;
	[NonSerialized]
	public EntityStateType currentState;
	[NonSerialized]
	public SituationView currentSituation;
	/// <summary>
	/// Above 0 an absolute end time in Clocks.time, -1 no countdown, 0 just entered, -3 and
	/// below a loaded remaining duration.
	/// </summary>
	[NonSerialized]
	public long currentTimer;
	[NonSerialized]
	public string ID = string.Empty;
	[NonSerialized]
	public int territory_id;
	public GameObject texturedObject;
	public StatePlayer player;
	[NonSerialized]
	public MapObject mapObject;
	/// <summary>
	/// Name of the building type this entity lives in ("coop"); empty for free-standing ones.
	/// </summary>
	public string myBuilding = string.Empty;
	[NonSerialized]
	public EntityBase myBuildingObject;
	[NonSerialized]
	public bool docked;
	public bool movable = true;
	[NonSerialized]
	public bool openMenuOnStateChange;
	/// <summary>
	/// Set while the entity is a shop purchase that is not placed yet.
	/// </summary>
	[NonSerialized]
	public ShopType shopItem;
	public int StackSlotMax;
	public int stackSlotBase;
	[NonSerialized]
	public int stackSlotAvail;
	/// <summary>
	/// Queued job (state) names of a factory; null for entities without a queue.
	/// </summary>
	[NonSerialized]
	public List<string> jobStack;

	protected Transform myTrans;
	[NonSerialized]
	protected bool lounched;
	[NonSerialized]
	protected JSONObject serialized;
	[NonSerialized]
	protected bool changed;

	Tweener clickTween;

	protected void Awake()
	{
		myTrans = transform;
		if (player == null)
			player = GetComponentInChildren<StatePlayer>();
		mapObject = GetComponent<MapObject>();
		if (stackSlotAvail < stackSlotBase)
			stackSlotAvail = stackSlotBase;
		AfterWake();
	}

	#region abstract API

	public abstract void AfterWake();
	public abstract void lounch(bool forcibly = false);
	public abstract void stop();
	public abstract void AttachToParent();
	public abstract void LoadParameters(JSONObject data);
	public abstract JSONObject Serialize();
	public abstract bool revert { get; set; }
	public abstract void ChangeState(string stateName);
	public abstract void NextState();
	public abstract PlaintState ActionState();
	public abstract void ChangeViewState(AnimationSituation pSituation);
	/// <summary>
	/// Shows or hides the picture (texturedObject); subclasses with more to show override them.
	/// </summary>
	public virtual void Show()
	{
		if (texturedObject && !texturedObject.activeSelf)
			texturedObject.SetActive(true);
	}

	public virtual void Hide()
	{
		if (texturedObject && texturedObject.activeSelf)
			texturedObject.SetActive(false);
	}
	public abstract bool setJob(string pName);
	public abstract bool IsReadyForDrop(DropType dropType = DropType.FIELD);
	public abstract void harvest();
	public abstract void boost();
	public abstract int boostPrice();
	public abstract void placed();
	public abstract void OnClick();
	public abstract void ShowMenu();

	#endregion

	#region virtual API

	/// <summary>
	/// The state that produces itemName, or null when this entity does not make it.
	/// </summary>
	public virtual EntityStateType getCraftState(string itemName)
	{
		if (states == null)
			return null;
		foreach (EntityStateType st in states)
		{
			if (st.dropItems == null)
				continue;
			foreach (EntityDropItem drop in st.dropItems)
			{
				if (drop != null && drop.itemType == itemName)
					return st;
			}
		}
		return null;
	}

	public virtual EntityBase getElementAtPoint(Vector3 pPoint, PlaintState pState)
	{
		return this;
	}

	/// <summary>
	/// Progress of the running timer from 0 to 100; 100 when no timer runs.
	/// </summary>
	public virtual float percent
	{
		get
		{
			if (currentTimer < 1 || currentState == null || currentState.timer <= 0)
				return 100;
			float left = currentTimer - Clocks.time;
			return (1 - left / currentState.timer) * 100;
		}
	}

	public virtual string timeToReady()
	{
		if (currentTimer < 1)
			return string.Empty;
		float left = currentTimer - Clocks.time;
		if (left < 0)
			return string.Empty;
		return Clocks.secToStr(left);
	}

	/// <summary>
	/// A short bounce of the picture; a bounce still running is not restarted. On a friend's farm, where
	/// Control clicks nothing else, the click is also the help click of the entity's mark while it is up.
	/// </summary>
	public virtual void AnimateClick()
	{
		clickIco help = Profile.MyFarm ? null : GetComponentInChildren<clickIco>();
		if (help != null)
			help.go(this);
		if (clickTween != null && !clickTween.isComplete)
			return;
		Transform t = texturedObject != null ? texturedObject.transform : transform;
		Vector3 s = t.localScale;
		clickTween = HOTween.To(t, 0.15f, new TweenParms().Prop("localScale", new Vector3(s.x * 1.1f, s.y * 1.05f, s.z * 1.1f)).Ease(EaseType.EaseOutBack).Loops(2, LoopType.YoyoInverse));
	}

	public virtual bool canMove()
	{
		return movable && Profile.MyFarm;
	}

	public virtual bool canClick()
	{
		return Profile.MyFarm;
	}

	/// <summary>
	/// Menu entries: with an empty field one entry per state that costs items (the seed or feed),
	/// with a ready one a single harvest entry.
	/// </summary>
	public virtual List<menuState> getAvailStates()
	{
		List<menuState> result = new List<menuState>();
		PlaintState action = ActionState();
		if (action == PlaintState.EMPTY)
		{
			foreach (EntityStateType st in states)
			{
				if (st.requiredItems == null || st.requiredItems.Length < 1)
					continue;
				string need = st.needIcon();
				string icon = string.IsNullOrEmpty(st.iconName) ? need : st.iconName;
				result.Add(new menuState(gameObject, st.name, icon, PlaintState.EMPTY, PlayerItems.itemCount(need).ToString(), st.PlayerLevel));
			}
		}
		else if (action == PlaintState.READY && currentState != null)
		{
			result.Add(new menuState(gameObject, SeedMenuContainer.harvestState, currentState.iconName, PlaintState.READY, string.Empty, 0));
		}
		return result;
	}

	/// <summary>
	/// The building this entity belongs to: the attached one, or the myBuilding object under it.
	/// </summary>
	public virtual EntityBase getMoveTarget()
	{
		if (myBuildingObject != null)
			return myBuildingObject;
		if (string.IsNullOrEmpty(myBuilding))
			return null;
		GameObject go = TheMap.GetObjectAtPoint(myTrans.position, myBuilding);
		if (go == null)
			return null;
		return go.GetComponent<EntityBase>();
	}

	#endregion

	public EntityStateType GetStateByName(string pName)
	{
		if (states == null)
			return null;
		foreach (EntityStateType st in states)
		{
			if (st.name == pName)
				return st;
		}
		return null;
	}

	/// <summary>
	/// With restart false a view the player already shows keeps running instead of starting over.
	/// </summary>
	public bool playAnimation(PercentView view, float timePlay = 0, bool restart = true)
	{
		if (player == null || view == null)
			return false;
		if (!restart && player.symbolName == view.name)
		{
			player.changeAnimation(view);
			return true;
		}
		return player.playAnimation(view, timePlay);
	}

	/// <summary>
	/// The start of lounch: false when it already ran and forcibly is not set; else it marks the
	/// entity lounched and gives it the default state when it has none.
	/// </summary>
	protected bool lounchDefault(bool forcibly)
	{
		if (lounched && !forcibly)
			return false;
		lounched = true;
		if (currentState == null || currentState.name == string.Empty)
		{
			currentState = GetStateByName(defaultState);
			currentSituation = null;
		}
		return true;
	}

	protected void stopState()
	{
		lounched = false;
		currentState = null;
		currentSituation = null;
	}

	protected void attachToEntities()
	{
		if (myTrans.parent == null)
			myTrans.parent = PlayerEntities.instance.gameObject.transform;
	}

	/// <summary>
	/// The saved ID, place, territory and turn.
	/// </summary>
	protected void loadPlace(JSONObject data)
	{
		if (data.HasField("ID"))
			ID = data.GetField("ID").str;
		AttachToParent();
		if (data.HasField("positionX"))
			myTrans.position = new Vector3(data.GetField("positionX").n, myTrans.position.y, data.GetField("positionZ").n);
		if (data.HasField("X"))
			myTrans.position = new Vector3(data.GetField("X").n, myTrans.position.y, data.GetField("Z").n);
		if (data.HasField("territoryNumber"))
			territory_id = (int)data.GetField("territoryNumber").n;
		else if (data.HasField("terrID"))
			territory_id = (int)data.GetField("terrID").n;
		// Turned about by the player (the rotate button while moving it).
		if (data.HasField("revert"))
			revert = data.GetField("revert").b;
	}

	/// <summary>
	/// stop, then the place (loadPlace), the state and the timer.
	/// </summary>
	protected void loadSaved(JSONObject data)
	{
		stop();
		loadPlace(data);
		if (data.HasField("state"))
		{
			currentState = GetStateByName(data.GetField("state").str);
			currentSituation = null;
		}
		if (data.HasField("timer") && data.GetField("timer").str != string.Empty)
			currentTimer = long.Parse(data.GetField("timer").str);
	}

	/// <summary>
	/// The place, ID, territory and turn as loadPlace reads them; null for the shop preview, which
	/// is not an entity of the farm yet.
	/// </summary>
	protected JSONObject serializePlace()
	{
		if (shopItem != null && shopItem.name == name)
			return null;
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
		data.AddField("X", myTrans.position.x);
		data.AddField("Z", myTrans.position.z);
		data.AddField("asset", gameObject.name);
		data.AddField("ID", ID);
		if (territory_id > 0)
			data.AddField("terrID", territory_id);
		if (revert)
			data.AddField("revert", true);
		return data;
	}

	/// <summary>
	/// serializePlace with the state and the timer, as loadSaved reads them.
	/// </summary>
	protected JSONObject serializeSaved()
	{
		JSONObject data = serializePlace();
		if (data == null)
			return null;
		if (currentState != null && !string.IsNullOrEmpty(currentState.name))
			data.AddField("state", currentState.name);
		// 0 is written as "-5": a short remaining time on load, not a finished timer.
		data.AddField("timer", currentTimer == 0 ? "-5" : currentTimer.ToString());
		return data;
	}

	/// <summary>
	/// Pays the price of the job pName (state st): a last seed asks first, a missing item opens the
	/// purchase; false then, and nothing is taken.
	/// </summary>
	protected bool payJob(EntityStateType st, string pName)
	{
		if (st.requiredItems != null)
		{
			List<string> last = PlayerEntities.checkSeeds(st.requiredItems);
			if (last != null)
			{
				GUID.instance.lastSeed(last, this, pName);
				return false;
			}
		}
		ItemPrice[] missing = takePrice(pName);
		if (missing != null)
		{
			GUID.instance.notEnought(missing, this, pName);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Bookkeeping once a purchase stands on its place: standsPlaced, an ID, and the tutorial's step.
	/// </summary>
	protected void afterPlaced()
	{
		standsPlaced();
		if (string.IsNullOrEmpty(ID))
			ID = Guid.NewGuid().ToString("N");
		shopItem = null;
		if (WhoAmI != EntityTypes.ANIMAL)
			Traning.changeState(EnableAction.ENTITY_PLACED_BUILD, gameObject);
	}

	/// <summary>
	/// The grid, its territory and the save flags once the entity stands on a new place (bought or
	/// moved).
	/// </summary>
	public void standsPlaced()
	{
		if (mapObject != null)
		{
			mapObject.canUse = true;
			mapObject.normalize();
			if (TheMap.instance != null)
			{
				foreach (closedTerrain terr in TheMap.instance.terrains)
				{
					if (terr.isPointUsable(mapObject.pos.X, mapObject.pos.Y) != MapCellState.NotMy)
					{
						territory_id = terr.terrainNumber;
						break;
					}
				}
			}
		}
		changed = true;
		Sections.changed = true;
	}

	/// <summary>
	/// Gives the player count items, flying out of this entity. reason tags where they came from.
	/// </summary>
	public void dropItem(string itemType, int count, string reason)
	{
		if (count <= 0 || string.IsNullOrEmpty(itemType))
			return;
		PlayerItems.AddItem(itemType, count, gameObject, false, true);
	}

	/// <summary>
	/// Rolls each drop of the state: chance is a percentage, the count runs from minCount up to
	/// but not including maxCount (or exactly minCount when both are equal).
	/// </summary>
	protected void dropState(EntityStateType st)
	{
		if (st == null || st.dropItems == null)
			return;
		foreach (EntityDropItem drop in st.dropItems)
		{
			if (drop != null && UnityEngine.Random.Range(0, 100) < drop.chance)
				dropItem(drop.itemType, UnityEngine.Random.Range(drop.minCount, drop.maxCount), "Harvest");
		}
	}

	/// <summary>
	/// Takes the items the state costs. Returns null when paid (or free), else the whole price,
	/// and then nothing has been taken.
	/// </summary>
	protected ItemPrice[] takePrice(string stateName)
	{
		EntityStateType st = GetStateByName(stateName);
		if (st == null || st.requiredItems == null || st.requiredItems.Length < 1)
			return null;
		foreach (ItemPrice pr in st.requiredItems)
		{
			if (pr != null && PlayerItems.itemCount(pr.typeName) < pr.count)
				return st.requiredItems;
		}
		foreach (ItemPrice pr in st.requiredItems)
		{
			if (pr != null)
				PlayerItems.RemoveItem(pr.typeName, pr.count, gameObject, "seed");
		}
		return null;
	}

	/// <summary>
	/// Names of the items the states up to pMaxLevel produce; all ignores the level.
	/// </summary>
	public string[] getMyProduction(int pMaxLevel, bool all = false)
	{
		List<string> result = new List<string>();
		if (states != null)
		{
			foreach (EntityStateType st in states)
			{
				if (all || st.PlayerLevel <= pMaxLevel)
					addProducts(st, result);
			}
		}
		return result.ToArray();
	}

	/// <summary>
	/// Items whose state opens exactly at pLevel.
	/// </summary>
	public string[] getNewProduction(int pLevel)
	{
		List<string> result = new List<string>();
		if (states != null)
		{
			foreach (EntityStateType st in states)
			{
				if (st.PlayerLevel == pLevel)
					addProducts(st, result);
			}
		}
		return result.ToArray();
	}

	static void addProducts(EntityStateType st, List<string> result)
	{
		if (st.dropItems == null)
			return;
		foreach (EntityDropItem drop in st.dropItems)
		{
			if (drop == null || drop.itemType == PlayerItems.coinName || drop.itemType == PlayerItems.rubyName || drop.itemType == PlayerItems.ExperienceName)
				continue;
			if (!result.Contains(drop.itemType))
				result.Add(drop.itemType);
		}
	}

	/// <summary>
	/// A harvest tool fits only the state whose icon it shows.
	/// </summary>
	public bool checkIcon(string spriteName)
	{
		return currentState != null && currentState.iconName == spriteName;
	}

	/// <summary>
	/// True while the entity stands where it may not stay (moving mode). An animal stands inside its
	/// yard's cells; ControlMoveTarget checks its yard on confirm instead.
	/// </summary>
	public bool collided()
	{
		if (!string.IsNullOrEmpty(myBuilding))
			return false;
		return mapObject != null && !mapObject.CanLeaveThere;
	}

	/// <summary>
	/// How many of each entity the player owns, keyed by upper-case name; previews not yet placed
	/// are not counted.
	/// </summary>
	public static Dictionary<string, int> calcStat()
	{
		Dictionary<string, int> result = new Dictionary<string, int>();
		foreach (EntityBase e in PlayerEntities.getEnteties())
		{
			if (e.shopItem != null)
				continue;
			string key = e.name.ToUpper().Trim();
			int c;
			result.TryGetValue(key, out c);
			result[key] = c + 1;
		}
		return result;
	}

	/// <summary>
	/// The nearest other entity of the same kind whose timer still runs; sameParent keeps the
	/// search inside the same parent building (fruit on one tree). Null when there is none.
	/// </summary>
	public static EntityBase findNearSimilar(EntityBase pEntity, bool sameParent = false)
	{
		EntityBase[] pool = PlayerEntities.getEnteties(pEntity.name);
		if (pool == null)
			return null;
		EntityBase result = null;
		float best = float.MaxValue;
		foreach (EntityBase e in pool)
		{
			if (e == pEntity || e.ActionState() != PlaintState.GROW)
				continue;
			if (sameParent && e.myBuildingObject != pEntity.myBuildingObject)
				continue;
			float d = Vector3.SqrMagnitude(e.transform.position - pEntity.transform.position);
			if (d < best)
			{
				best = d;
				result = e;
			}
		}
		return result;
	}
}
