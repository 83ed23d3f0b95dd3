/*
 * Drives one delivery car along named waypoint routes and keeps its animation in step with where
 * it is going. setQuest picks the route whose name matches the quest's building and sets a short
 * pause. Update counts that pause down, switches to "deliver" or "empty", and then moves the
 * transform toward each PathPoint in turn. Arrival at a point goes through stopMove and doMove
 * until the last point calls carCome. The direction chosen in doMove feeds ChangeViewState, which
 * resolves a situation of the current state and plays its first view. Clicking a finished car
 * hands in the quest and returns it to idle.
 */
using UnityEngine;
using System;

[Serializable]
public class carWay
{
	public string name;
	public PathPoint[] points;
}	
public class EntityCar:EntityBase
{
	[NonSerialized]
	PercentView currentView;
	[NonSerialized]
	public	carWay	myWay	=	null;
	[NonSerialized]
	PathPoint	currentPoint	=	null;
	/// <summary>
	/// Direction ratios set by doMove: the longer axis gets 1 and the other gets minor/major, each
	/// signed toward the target, so x=2, z=0.5 toward +x/−z gives stepx=1, stepz=−0.25.
	/// </summary>
	[NonSerialized]
	float stepx,stepz;
	/// <summary>
	/// Squared distance to the current point on the previous frame; arrival is detected when this
	/// stops shrinking, and float.MaxValue makes the first comparison always count as progress.
	/// </summary>
	[NonSerialized]
	float	dist	=	float.MaxValue;
	[NonSerialized]
	float	newDist	=	float.MaxValue;
	[NonSerialized]
	int		pointNr	=	0;
	/// <summary>
	/// While positive, movement is suspended; the frame it crosses zero, Update decides the next
	/// step.
	/// </summary>
	[NonSerialized]
	float	pauseTimer	=	0f;
	[NonSerialized]
	public QuestType	myQuest	=	null;
	[NonSerialized]
	public carStateEnum	carState;
	[NonSerialized]
	public carDestEnum	dest;
	public carWay[]	ways;
	
	public override void AfterWake ()
	{
		GUID.instance.Car = this;
		WhoAmI	=	EntityTypes.CAR;
	}
	
	void Start()
	{
		if (player != null) 
		{
			player.AnimationComplete += OnAnimationComplete;
		}
		else
			Debug.LogError (name+" doesnt have player!");
	}
	
	public override void lounch(bool forcibly = false)
	{

	}
	
	public override void stop()
	{
		lounched	=	false;
		currentState	=	null;
		currentSituation	=	null;
	}
	
	public override	void AttachToParent()
	{
	}
	
	public override void LoadParameters(JSONObject data)
	{
	}
	public override JSONObject Serialize()
	{
		return null;
	}
	public override bool revert 
	{
		get{
			if (player != null)
				return player.revert;
			return false;
		}
		set{
			if (player != null)
				player.revert	=	value;
		}

	}
	
	public void OnStateUpdate(AnimationSituation pSituation)
	{
		if (currentState == null)
			return;
		Show();
		ChangeViewState(pSituation);
	}
	
	public override bool setJob(string pName)
	{
		return false;
	}
	
	public override int boostPrice()
	{
		return 0;
	}
	
	public override void boost()
	{
	}
	
	public override void ChangeState(string stateName)
	{
		// With no states configured, the state is left untouched and no quest check runs.
		if (states.Length == 0)
			return;
		currentState	=	GetStateByName(stateName);
		currentTimer	=	0;
		currentView		=	null;
		currentSituation	=	null;
		if(Profile.loaded && GUID.instance != null && Traning.isEnabled(EnableAction.QUEST_CHECK))
			GUID.instance.facedQList.checkAll(false);
		ChangeViewState(AnimationSituation.NONE);
	}
	
	public override PlaintState ActionState()
	{
		if (currentState == null)
			return PlaintState.NONE;
		if (currentState.plaintState == PlaintState.NONE)
			return PlaintState.NONE;
		if (currentState.plaintState == PlaintState.EMPTY)
			return PlaintState.EMPTY;
		if (currentState.plaintState == PlaintState.READY)
			return PlaintState.READY;
		return PlaintState.GROW;
	}
	
	public override void NextState ()
	{
		if (currentState == null)
			return;
		if (currentState.nextState != string.Empty)
		{
			if (currentState.nextState == currentState.name)
				return;
			ChangeState(currentState.nextState);
		}
	}
	
	/// <summary>
	/// A situation whose name equals a non-empty pName, or whose kind equals a non-NONE pSit, is
	/// returned at once. Otherwise the last DEFAULT seen is kept. With no DEFAULT and SERIESLY
	/// switching, the entry after cs is returned, wrapping to the first: for [A,B,C], cs=B gives C,
	/// and cs=C or null gives A.
	/// </summary>
	static public SituationView getSituation(EntityStateType state, string pName, AnimationSituation pSit = AnimationSituation.NONE, SituationView cs = null)
	{		
		SituationView results	=	null;
		if (state == null)
			return results;
		foreach (SituationView current in state.situations)
		{
			if ((current.name == pName && pName != string.Empty)||(current.situation == pSit && pSit != AnimationSituation.NONE))
				return current;
			if (current.situation == AnimationSituation.DEFAULT)
				results = current;
		}
		if (results == null && state.AutoChangeType == changeViewType.SERIESLY)
		{
			if (cs != null)
				for (int i = 0; i< state.situations.Length - 1; i++)
					if (state.situations[i] == cs)
						return state.situations[i + 1];
			return state.situations[0];
		}
		return results;

	}

	public override bool IsReadyForDrop(DropType dropType = DropType.FIELD)
	{
		return false;
	}

	public override void harvest()
	{
	}

	public override void Show ()
	{
		if (texturedObject && !texturedObject.activeSelf)
			texturedObject.SetActive(true);
	}
	public override void Hide ()
	{
		if (texturedObject && texturedObject.activeSelf)
			texturedObject.SetActive(false);
	}
	
	void OnAnimationComplete()
	{
		// Movement situations always replay their first view. Other situations fall back to
		// DEFAULT when the state uses TODEFAULT; otherwise nothing replays once a view is set.
		if (!(currentSituation.situation == AnimationSituation.MOVEBACK||
		    currentSituation.situation == AnimationSituation.MOVEFORW||
		    currentSituation.situation == AnimationSituation.MOVELEFT||
		    currentSituation.situation == AnimationSituation.MOVERIGHT))
		{
			if (currentState.AutoChangeType == changeViewType.TODEFAULT && currentSituation.situation != AnimationSituation.DEFAULT)
			{
				currentSituation	=	getSituation(currentState, string.Empty, AnimationSituation.DEFAULT);
			}
			else
			{
				if (currentView != null)
					return;
			}
		}
		currentView	=	currentSituation.views[0];
		if (currentView.name != string.Empty)
		{
			if (playAnimation(currentView))
				Show();
			else
				Hide();
		}
		else
		{
			Hide();
		}
	}
	public override void ChangeViewState (AnimationSituation pSituation)
	{
		// NONE keeps the current situation, and asking again for the same one does not restart it;
		// only a different situation clears currentView, which forces its first view to play
		// below.
		if (currentSituation == null || (currentSituation.situation != pSituation && pSituation != AnimationSituation.NONE))
		{
			currentSituation	=	getSituation(currentState, string.Empty, pSituation);
			currentView	=	null;
		}
		if (currentSituation != null)
		{
			if (currentView == null)
			{
				currentView	=	currentSituation.views[0];
				if (currentView.name != string.Empty)
				{
					if (currentView.playSound && SoundControl.instance.enableSounds)
						audio.Play();
					if (playAnimation(currentView))
						Show();
					else
						Hide();
				}
				else
				{
					Hide();
				}
			}
		}
	}

	public string currentProduct()
	{
		return "";
	}
	public override void placed()
	{
		afterPlaced();
	}
	public	void initAwakeQuest()
	{
		myQuest	=	Quests.getAwakeQuest();
		// A shop's money the car was fetching when the game closed comes back with it too.
		if (myQuest == null && (myQuest = EntityShop.moneyOnWay()) != null)
			dest	=	carDestEnum.SHOP_MONEY;
		if (myQuest != null)
		{
			carCome();
		}
		else
		{
			ChangeState("idle");
		}
	}
	/// <summary>
	/// On hand-in the quest is completed and the car shows "harvest"; the 2-second pause then ends
	/// in Update with myQuest null, which puts it back to "idle".
	/// </summary>
	override public	void OnClick()
	{
		if (carState == carStateEnum.DONE)
		{
			carState	=	carStateEnum.IDLE;
			Quests.doneQuest(myQuest, gameObject);
			myQuest	=	null;
			ChangeState("harvest");
			texturedObject.transform.localPosition	=	new Vector3(0.45f, 0.06f, 0.2f);
			pauseTimer	=	2;
			ChangeViewState(AnimationSituation.SPECIAL);
			Traning.changeState(EnableAction.CAR_CLICK);
			IsoCameraMove.SetTarget(DeskBuilding.instance.gameObject, false, false);
			return;
		}
		ShowMenu();
	}

	public override void ShowMenu()
	{
		GUID.instance.OpenBoard();
		IsoCameraMove.SetTarget(DeskBuilding.instance.gameObject, false, false);
	}
	
	/// <summary>
	/// DONE is set first so that OnClick takes the hand-in branch; carCome then runs with the
	/// current dest, and the final line forces IDLE whatever carCome chose.
	/// </summary>
	public void makeIdle()
	{
		carState	=	carStateEnum.DONE;
		OnClick();
		carCome();
		carState	=	carStateEnum.IDLE;
	}
	public	void setQuest(QuestType pQuest, carDestEnum pDest = carDestEnum.SIMPLE)
	{
		// Quests are taken only by an idle car; if no route name matches the building, myWay keeps
		// its previous value.
		if (carState == carStateEnum.IDLE)
		{
			pointNr	=	0;
			myQuest	=	pQuest;
			myQuest.onWay	=	true;
			foreach(carWay way in ways)
				if (way.name == pQuest.building)
				{
					myWay	=	way;
					break;
				}
			carState	=	carStateEnum.DELIVER;
			dest		=	pDest;
			// Shop-money trips start after 0.2 seconds, others after 1.5, which gives the
			// departure state time to show in Update.
			if (dest == carDestEnum.SHOP_MONEY)
			{
				pauseTimer	=	0.2f;
			}
			else
				pauseTimer	=	1.5f;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (pauseTimer > 0)
		{
			pauseTimer	-=	Time.deltaTime;
			if (pauseTimer <= 0)
			{
				if (myQuest == null)
				{
					ChangeState("idle");
				}
				else if (currentState.name == "idle")
				{
					if (dest == carDestEnum.SHOP_MONEY)
					{
						ChangeState("empty");
						ChangeViewState(AnimationSituation.MOVELEFT);
						pauseTimer	=	0.2f;
					}
					else
					{
						ChangeState("deliver");
						ChangeViewState(AnimationSituation.SPECIAL);
						pauseTimer	=	0.8f;
					}
					pointNr	=	0;
				}
				else
					stopMove();
			}
		}
		else
		if (myWay != null)
		{
			// The first moving frame of a route targets point 0 through doMove.
			if (currentPoint == null)
			{
				pointNr	=	0;

				doMove();
			}
			// With maxDistanceDelta set to Time.deltaTime, the car moves one local unit per second
			// and stops exactly on the point.
			myTrans.localPosition	=	Vector3.MoveTowards(myTrans.localPosition, currentPoint.point.transform.localPosition, Time.deltaTime);
			newDist	=	Vector3.SqrMagnitude(myTrans.localPosition - currentPoint.point.transform.localPosition);
			if (texturedObject != null && !texturedObject.activeSelf)
			{
				// A hidden car is shown once its screen position lies within a 50-pixel margin on
				// the left, right and bottom, with no margin above the top edge.
				Vector3 point= Camera.main.WorldToScreenPoint(myTrans.position);
				if (point.x > -50 && point.y > -50 && point.x < Screen.width + 50 && point.y < Screen.height)
					Show();
			}
			if (newDist < 0)
				newDist	=	-newDist;
			// Because MoveTowards stops exactly on the target, the distance reaches 0 and then
			// stays 0, so the next frame sees dist <= newDist and treats the point as reached.
			if (dist <= newDist)
			{
				dist	=	float.MaxValue;
				// At a trade point the car faces right when its overall heading is toward positive
				// x plus z, and from then on counts as returning.
				if (currentPoint.tradePoint)
				{
					ChangeState("trade");
					if (stepx+stepz > 0)
					{
						ChangeViewState(AnimationSituation.MOVERIGHT);
						texturedObject.transform.localPosition	=	new Vector3(0.2f, 0.06f, 0.45f);
					}
					else
					{
						ChangeViewState(AnimationSituation.MOVELEFT);
						texturedObject.transform.localPosition	=	new Vector3(0.45f, 0.06f, 0.2f);
					}
					carState	=	carStateEnum.RETURN;
				}
				// A point with a pause holds the car there; otherwise it goes straight on to the
				// next point.
				if (currentPoint.pause > 0)
				{
					pauseTimer	=	currentPoint.pause;
				}
				else
					stopMove();
			}
			else
			{
				dist	=	newDist;
			}
		}
		
	}
	
	void	carCome()
	{
		Traning.changeState(EnableAction.CAR_COME);
		// Clearing the route stops the movement branch in Update.
		myWay	=	null;
		currentPoint	=	null;
		if (dest == carDestEnum.SHOP_PRODUCT)
		{
			carState	=	carStateEnum.IDLE;
			ChangeState("idle");
		}
		else
		{
			if (SoundControl.instance.enableSounds)
				audio.Play();
			carState	=	carStateEnum.DONE;
			ChangeState("return");
			ChangeViewState(AnimationSituation.MOVEFORW);
		}
	}
	void stopMove()
	{
		// Reaching the last index ends the trip; otherwise the index moves on and currentPoint is
		// still the point just reached.
		if (myWay == null || myWay.points == null || pointNr >= myWay.points.Length-1)
		{
			carCome();
		}
		else
		{
			pointNr++;
			if (currentPoint == null)
				return;
			if (currentPoint.tradePoint)
			{
				// Leaving the trade point switches the load shown to "empty" for product
				// deliveries and to "return" for the rest.
				if (dest == carDestEnum.SHOP_PRODUCT)
					ChangeState("empty");
				else
					ChangeState("return");
			}
			doMove();
		}
	}
	/// <summary>
	/// Returns false when there is no route, or when the target is within 0.1 on both axes, in
	/// which case no view is changed. Setting pauseTimer to zero lets Update resume moving on the
	/// next frame.
	/// </summary>
	public	bool doMove()
	{
		dist	=	float.MaxValue;
		if (myWay == null || myWay.points.Length < 1)
			return false;
		currentPoint	=	myWay.points[pointNr];
		pauseTimer	=	0;
		float	x,z;
		x=Mathf.Abs(currentPoint.point.transform.localPosition.x - transform.localPosition.x);
		z=Mathf.Abs(currentPoint.point.transform.localPosition.z - transform.localPosition.z);
		if (x < 0.1f && z < 0.1f)
			return false;
		if (x > z)
		{
			stepx	=	1;
			stepz	=	z/x;
			if (myTrans.localPosition.x < currentPoint.point.transform.localPosition.x)
			{
				ChangeViewState(AnimationSituation.MOVERIGHT);
			}
			else
			{
				ChangeViewState(AnimationSituation.MOVELEFT);
			}
		}
		else
		{
			stepz	=	1;
			stepx	=	x/z;
			if (myTrans.localPosition.z < currentPoint.point.transform.localPosition.z)
			{
				ChangeViewState(AnimationSituation.MOVEFORW);
			}
			else
			{
				ChangeViewState(AnimationSituation.MOVEBACK);
			}
		}
		// Situations flagged carReverter use the textured offset with x and z swapped.
		if (currentSituation.carReverter)
			texturedObject.transform.localPosition	=	new Vector3(0.2f, 0.06f, 0.45f);
		else
			texturedObject.transform.localPosition	=	new Vector3(0.45f, 0.06f, 0.2f);
		if (myTrans.localPosition.x > currentPoint.point.transform.localPosition.x)
			stepx	=	-stepx;
		if (myTrans.localPosition.z > currentPoint.point.transform.localPosition.z)
			stepz	=	-stepz;
		return true;
	}
	
}
