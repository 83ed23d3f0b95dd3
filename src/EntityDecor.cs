using UnityEngine;

/// <summary>
/// A decoration. One template holds many variants, one per state; the shop buys a variant by its
/// state name, which also becomes the object's name. No timer, no drops. With WhoAmI MAILBOX on
/// the template it is the gifts mailbox (states "full"/"empty"), and a click opens the presents.
/// </summary>
public class EntityDecor : EntityBase
{
	public override void AfterWake()
	{
		if (WhoAmI == EntityTypes.MAILBOX)
			Gifts.mailBoxObject = this;
		else
			WhoAmI = EntityTypes.DECOR;
	}

	void Start()
	{
		if (Profile.loaded)
			lounch(false);
	}

	public override void lounch(bool forcibly = false)
	{
		if (lounched && !forcibly)
			return;
		lounched = true;
		ChangeState(currentState != null && currentState.name != string.Empty ? currentState.name : defaultState);
	}

	public override void stop()
	{
		stopState();
	}

	public override void AttachToParent()
	{
		attachToEntities();
	}

	/// <summary>
	/// The variant comes from "state", else from the asset name, else the default.
	/// </summary>
	public override void LoadParameters(JSONObject data)
	{
		stop();
		string variant = defaultState;
		if (data.HasField("state"))
			variant = data.GetField("state").str;
		else if (data.HasField("asset") && GetStateByName(data.GetField("asset").str) != null)
			variant = data.GetField("asset").str;
		currentState = GetStateByName(variant);
		if (currentState != null)
			gameObject.name = currentState.name;
		loadPlace(data);
	}

	public override JSONObject Serialize()
	{
		JSONObject data = serializePlace();
		if (data != null && currentState != null)
			data.AddField("state", currentState.name);
		return data;
	}

	public override bool revert
	{
		get { return player != null && player.revert; }
		set { if (player != null) player.revert = value; }
	}

	/// <summary>
	/// Shows the variant: the first view of its first situation.
	/// </summary>
	public override void ChangeState(string stateName)
	{
		EntityStateType st = GetStateByName(stateName);
		if (st == null)
			return;
		currentState = st;
		currentTimer = -1;
		currentSituation = st.situations != null && st.situations.Length > 0 ? st.situations[0] : null;
		ChangeViewState(AnimationSituation.NONE);
	}

	public override void NextState()
	{
		if (currentState != null && !string.IsNullOrEmpty(currentState.nextState))
			ChangeState(currentState.nextState);
	}

	public override PlaintState ActionState()
	{
		return PlaintState.NONE;
	}

	public override void ChangeViewState(AnimationSituation pSituation)
	{
		if (currentSituation == null || currentSituation.views == null || currentSituation.views.Length < 1)
			return;
		PercentView view = currentSituation.views[0];
		if (!string.IsNullOrEmpty(view.name) && playAnimation(view))
			Show();
		else
			Hide();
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
		lounch(true);
		afterPlaced();
	}

	public override void OnClick()
	{
		ShowMenu();
	}

	public override void ShowMenu()
	{
		if (WhoAmI == EntityTypes.MAILBOX)
			GUID.instance.showPresents();
	}
}
