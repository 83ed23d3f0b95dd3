/*
 * Runs a casino building that offers a free game again only after a fixed span of Clocks.time, and
 * exposes one static instance for that check. Setting IsFreeGame to false schedules the next free
 * game; Show turns the free-spin label on or off from the same check. The schedule, the state and
 * the first-game flag are saved and loaded as JSON fields. Clicking opens the casino window only
 * when the player's level reaches the state's PlayerLevel.
 */
using UnityEngine;
using System;

public class EntityCasino : EntityBase
{
	/// <summary>
	/// The first casino to run lounch claims this, and IsFreeGame and GetGameObject read it, so
	/// they need Start to have run first.
	/// </summary>
	public		static EntityCasino instance = null;
	const		long	_FREE_GAME_TIMER = 84400;
	public		GameObject	freeSpinLabel;
	private		long	_nextFreeGameTime;

	private	static bool	isFirstGame = true;
	static public	bool	IsFirstGame
	{
		get{return isFirstGame;} 
		set{isFirstGame	=	value;}
	}
	static public	bool	IsFreeGame
	{
		get
		{
			if(Clocks.time < instance._nextFreeGameTime)
				return false;
			
			return true;
		}
		set
		{
			// Only false is accepted; it moves the next free time forward by _FREE_GAME_TIMER from
			// now, and true is only logged.
			if(!value)
				instance._nextFreeGameTime = Clocks.time + _FREE_GAME_TIMER;
			else
				Debug.Log("Depricated to set true IsFreeGame");
		}
	}
	static public GameObject GetGameObject()
	{
		return instance.gameObject;
	}
	public override void AfterWake()
	{
		WhoAmI	=	EntityTypes.BUILDING;
	}
	
	public override void Show ()
	{
		if (texturedObject != null && !texturedObject.activeSelf)
			texturedObject.SetActive(true);
		
		if(IsFreeGame)
			freeSpinLabel.gameObject.SetActive(true);
		else
			freeSpinLabel.gameObject.SetActive(false);
	}
	public override void Hide ()
	{
		if (texturedObject != null && texturedObject.activeSelf)
			texturedObject.SetActive(false);

		freeSpinLabel.gameObject.SetActive(false);
	}

	public override void LoadParameters(JSONObject data)
	{
		stop();
		if (data.HasField("ID"))
			ID	=	data.GetField("ID").str;
		if (data.HasField("state"))
		{
			ChangeState(data.GetField("state").str);
			currentSituation	=	null;
		}
		// An empty value keeps the earlier schedule, and a value that isn't numeric makes
		// long.Parse throw.
		if (data.HasField("nextFreeGameTime") && data.GetField("nextFreeGameTime").str != string.Empty)
			_nextFreeGameTime = long.Parse(data.GetField("nextFreeGameTime").str);
		// The mere presence of the field means true, matching Serialize, which writes it only
		// while the flag is set.
		if(data.HasField("IsFirstGame"))
			isFirstGame = true;
		else
			isFirstGame = false;
	}
	public override JSONObject Serialize()
	{
		JSONObject j	=	new JSONObject(JSONObject.Type.OBJECT);
		j.AddField("asset", gameObject.name);
		j.AddField("ID", ID);
		j.AddField("nextFreeGameTime", _nextFreeGameTime.ToString());
		if(isFirstGame)
			j.AddField("IsFirstGame", "1");
		if (currentState != null)
		{
			j.AddField("state", currentState.name);
		}

		return j;
	}

	void Start()
	{
		lounch(false);
	}
	
	public override void lounch(bool forcibly = false)
	{
		if (instance == null)
		{
			instance	=	this;
		}
		if (currentState == null || currentState.name == string.Empty)
			ChangeState(defaultState);
		Show();
	}
	
	public override PlaintState ActionState()
	{
		return PlaintState.NONE;
	}
	
	public override bool setJob(string pName)
	{
		return false;
	}
	
	public override bool IsReadyForDrop(DropType dropType = DropType.FIELD)
	{
		return false;
	}

	public override void harvest()
	{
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
		// An unknown name leaves currentState null and plays nothing; otherwise the first view of
		// the first situation plays.
		currentState	=	GetStateByName(stateName);
		if (currentState != null)
		{
			PercentView	newView	=	currentState.situations[0].views[0];
			if (newView != null)
				playAnimation(newView);
		}
	}
	public override void NextState ()
	{
	}

	public override bool revert
	{get;set;}

	public override void stop ()
	{
	}
	
	public override void AttachToParent()
	{
	}
	public override void ChangeViewState (AnimationSituation pSituation)
	{
	}
	
	public override void placed()
	{
		afterPlaced();
	}

	override public	void OnClick ()
	{
		if (currentState == null)
			return;
		// A player below the state's level gets a notice instead of the menu, and the camera
		// recentres in both cases.
		if (currentState.PlayerLevel > Player.instance.level)
		{
			GUID.instance.DisabledYet("CASINO_NAME", Language.GetValue("BULDING_LVL_FAIL", currentState.PlayerLevel.ToString()));
		}
		else
			ShowMenu();
		IsoCameraMove.SetTarget(transform.position);
	}

	public override void ShowMenu ()
	{
		IsoCameraMove.SetTarget(transform.position);
		GUID.instance.casinoWindow.visible = true;
	}
}
