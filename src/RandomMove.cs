using UnityEngine;

/// <summary>
/// Walks an entity between the positioner points of its yard: Walk picks a free point and goes
/// there at speed local units per second, with the walk view of the dominant axis; on arrival
/// the entity gets OnCome.
/// </summary>
public class RandomMove : MonoBehaviour
{
	positioner[] points;
	float speed = 1f;
	positioner target;
	bool walking = false;
	Transform trans;
	EntityBase walker;

	void Awake()
	{
		trans = transform;
		walker = GetComponent<EntityBase>();
	}

	public void initPoints(positioner[] pPoints, float pSpeed)
	{
		points = pPoints;
		speed = pSpeed;
	}

	/// <summary>
	/// Puts the entity straight onto a random free point.
	/// </summary>
	public void JumpToPoint()
	{
		positioner p = pickPoint();
		if (p == null)
			return;
		take(p);
		trans.localPosition = p.transform.localPosition;
	}

	/// <summary>
	/// Starts a walk to another free point; false when there is none or no points at all.
	/// </summary>
	public bool Walk()
	{
		positioner p = pickPoint();
		if (p == null)
			return false;
		take(p);
		walking = true;
		Vector3 to = p.transform.localPosition;
		Vector3 from = trans.localPosition;
		if (walker != null)
		{
			// The larger gap picks the view, as Pather does.
			if (Mathf.Abs(to.x - from.x) < Mathf.Abs(to.z - from.z))
				walker.ChangeViewState(to.z > from.z ? AnimationSituation.MOVEFORW : AnimationSituation.MOVEBACK);
			else
				walker.ChangeViewState(to.x > from.x ? AnimationSituation.MOVERIGHT : AnimationSituation.MOVELEFT);
		}
		return true;
	}

	/// <summary>
	/// Ends a walk where the entity stands; notify sends OnCome as an arrival would.
	/// </summary>
	public void Stop(bool notify)
	{
		walking = false;
		if (notify)
			SendMessage("OnCome", SendMessageOptions.DontRequireReceiver);
	}

	positioner pickPoint()
	{
		if (points == null || points.Length < 1)
			return null;
		int start = Random.Range(0, points.Length);
		for (int i = 0; i < points.Length; i++)
		{
			positioner p = points[(start + i) % points.Length];
			if (p != null && p != target && (!p.busy || p.myObject == gameObject))
				return p;
		}
		return null;
	}

	void take(positioner p)
	{
		if (target != null && target.myObject == gameObject)
		{
			target.busy = false;
			target.myObject = null;
		}
		target = p;
		p.busy = true;
		p.myObject = gameObject;
	}

	void Update()
	{
		if (!walking || target == null)
			return;
		Vector3 to = target.transform.localPosition;
		trans.localPosition = Vector3.MoveTowards(trans.localPosition, to, speed * Time.deltaTime);
		if (Vector3.SqrMagnitude(trans.localPosition - to) < 0.0001f)
			Stop(true);
	}
}
