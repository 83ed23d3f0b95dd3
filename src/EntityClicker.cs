/*
 * Once setpoint gives it a point, Update moves the pickup up and down around that point by a sine
 * wave every frame. A click pays out the Clicker's drops, reports to ClickerQuest and destroys the
 * object. The state, save and job parts of the entity API are empty or return false, null or 0, so
 * the pickup has no timer, menu or saved data.
 */
using UnityEngine;

/// <summary>
/// A bonus pickup that ClickerQuest spawns above a tree. It bobs over its point; a click rolls the
/// clicker's drops, tells ClickerQuest and removes it. It is never saved.
/// </summary>
public class EntityClicker : EntityBase
{
	[System.NonSerialized]
	public Clicker myClicker;
	/// <summary>
	/// Height of the bob above the point, and bobs per second.
	/// </summary>
	public float bobHeight = 0.05f;
	public float bobSpeed = 1f;

	Vector3 point;
	/// <summary>
	/// Until setpoint is called, Update leaves the position as it is.
	/// </summary>
	bool hasPoint = false;

	public override void AfterWake()
	{
		WhoAmI = EntityTypes.CLICKER;
		movable = false;
	}

	public void setpoint(Vector3 p)
	{
		point = p;
		hasPoint = true;
	}

	void Update()
	{
		// With bobSpeed 1 the sine completes one cycle per second: the offset is +0.05 at 0.25 s
		// and -0.05 at 0.75 s, so it also dips below the point.
		if (hasPoint)
			myTrans.position = point + Vector3.up * (Mathf.Sin(Time.time * bobSpeed * 2f * Mathf.PI) * bobHeight);
	}

	public override void OnClick()
	{
		if (myClicker != null && myClicker.dropItems != null)
		{
			foreach (EntityDropItem drop in myClicker.dropItems)
			{
				// The integer Random.Range excludes its upper bound, so a chance of 30 passes for
				// the 30 rolls from 0 to 29.
				if (Random.Range(0, 100) < drop.chance)
					dropItem(drop.itemType, Random.Range(drop.minCount, drop.maxCount), "Clicker");
			}
		}
		// Unity's Destroy takes effect at the end of the frame, so the object still exists while
		// ClickerQuest handles the click.
		ClickerQuest.Click(this);
		Destroy(gameObject);
	}

	public override void ShowMenu()
	{
		OnClick();
	}

	public override void lounch(bool forcibly = false)
	{
		lounched = true;
	}

	public override void stop()
	{
		lounched = false;
	}

	public override void AttachToParent()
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
		get { return player != null && player.revert; }
		set { if (player != null) player.revert = value; }
	}

	public override void ChangeState(string stateName)
	{
		currentState = GetStateByName(stateName);
		ChangeViewState(AnimationSituation.NONE);
	}

	public override void NextState()
	{
	}

	public override PlaintState ActionState()
	{
		return PlaintState.NONE;
	}

	public override void ChangeViewState(AnimationSituation pSituation)
	{
		// Whatever pSituation is, only the first view of the first situation is ever played.
		if (currentState == null || currentState.situations == null || currentState.situations.Length < 1 || currentState.situations[0].views.Length < 1)
			return;
		if (playAnimation(currentState.situations[0].views[0]))
			Show();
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

	public override void placed()
	{
		afterPlaced();
	}
}
