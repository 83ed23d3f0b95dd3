using UnityEngine;

/// <summary>
/// The harbour ship. ARRIVING sails from awayPoint to dockPoint in flowTime seconds and then
/// stops and tells the wharf (OnShipStop); DEPARTURE sails back and ends AWAY, hidden.
/// </summary>
public class ShipController : MonoBehaviour
{
	public enum ShipState
	{
		AWAY,
		ARRIVING,
		STOP,
		DEPARTURE
	}

	public Transform awayPoint;
	public Transform dockPoint;
	/// <summary>
	/// Seconds a passage takes; the wharf counts with 25.
	/// </summary>
	public float flowTime = 25f;
	public GameObject shipObject;

	static ShipController instance;
	ShipState state = ShipState.AWAY;
	float passed;

	/// <summary>
	/// Set in Awake, so the ship must wake before the wharf asks for it.
	/// </summary>
	public static ShipController Instance
	{
		get { return instance; }
	}

	void Awake()
	{
		instance = this;
	}

	public ShipState GetShipState()
	{
		return state;
	}

	public void SetShipState(ShipState s)
	{
		state = s;
		passed = 0f;
		switch (s)
		{
		case ShipState.AWAY:
			place(awayPoint);
			show(false);
			break;
		case ShipState.ARRIVING:
			place(awayPoint);
			show(true);
			break;
		case ShipState.STOP:
			place(dockPoint);
			show(true);
			break;
		case ShipState.DEPARTURE:
			place(dockPoint);
			show(true);
			break;
		}
	}

	void place(Transform point)
	{
		if (point != null)
			transform.position = point.position;
	}

	void show(bool visible)
	{
		if (shipObject != null)
			shipObject.SetActive(visible);
	}

	void Update()
	{
		if (state != ShipState.ARRIVING && state != ShipState.DEPARTURE)
			return;
		passed += Time.deltaTime;
		float k = flowTime > 0 ? Mathf.Clamp01(passed / flowTime) : 1f;
		Transform from = state == ShipState.ARRIVING ? awayPoint : dockPoint;
		Transform to = state == ShipState.ARRIVING ? dockPoint : awayPoint;
		if (from != null && to != null)
			transform.position = Vector3.Lerp(from.position, to.position, k);
		if (k < 1f)
			return;
		if (state == ShipState.ARRIVING)
		{
			SetShipState(ShipState.STOP);
			if (EntityWharf.instance != null)
				EntityWharf.instance.OnShipStop();
		}
		else
		{
			SetShipState(ShipState.AWAY);
		}
	}
}
