/*
 * Walks the object that carries an EntityBase along PathPoints linked by name. doMove or moveTo
 * picks a target, and calcDirection chooses a facing animation. Update steps toward the target
 * each frame and treats arrival as the frame the squared distance stops shrinking. On arrival it
 * either counts down the point's pause or calls stopMove, which follows nextPoint or prevPoint.
 * When no next point exists it sends "wayDone".
 */
using UnityEngine;

[System.Serializable]
public class PathPoint
{
	public string name;
	public GameObject point;
	/// <summary>
	/// Names of the linked points; null or empty ends the way.
	/// </summary>
	public string nextPoint;
	/// <summary>
	/// Followed instead of nextPoint while reverseMoving is set.
	/// </summary>
	public string prevPoint;
	/// <summary>
	/// Units per second for MoveTowards while heading to this point.
	/// </summary>
	public float speed = 1f;
	/// <summary>
	/// Seconds to wait on arrival; also used as the delay for the arrival sound.
	/// </summary>
	public float pause;
	public bool arrivalSound;
	public bool tradePoint;
}

public class Pather : MonoBehaviour
{
	public PathPoint[] points;
	public PathPoint currentPoint;
	public bool waitTraining = true;
	public bool first = true;
	public bool walking = false;
	public bool reverseMoving = false;
	EntityBase walker;
	/// <summary>
	/// Squared distance from the previous frame; float.MaxValue means no sample yet for the current
	/// target.
	/// </summary>
	float dist = float.MaxValue;
	float newDist = float.MaxValue;
	/// <summary>
	/// Zero or above means a pause is counting down; -0.01 marks "not paused".
	/// </summary>
	public float curPause = 0;
	Transform trans;
	public bool askOnStop;
	
	void Awake()
	{
		walker = GetComponent<EntityBase>();
		trans = gameObject.transform;
	}

	public void doMove(bool pReverse)
	{
		curPause = -0.01f;

		reverseMoving = pReverse;
		if (pReverse)
		{
			currentPoint = points[points.Length - 1];
		}
		else
		{
			// The first forward run snaps to points[0] and heads for points[1]; later runs head
			// for points[0] from wherever the object stands.
			if (first && points.Length > 1)
			{
				first = false;
				trans.position = points[0].point.transform.position;
				currentPoint = points[1];
			}
			else
			{
				currentPoint = points[0];
			}
		}			
		walking = true;
		calcDirection();
	}
	
	PathPoint getPoint(string pName)
	{
		for (int i=0;i<points.Length;i++)
		{
			if (points[i].name == pName)
				return points[i];
		}
		return null;
	}
	
	PathPoint getNextPoint(PathPoint p, bool pReverse)
	{
		if (pReverse)
		{
			if (p.prevPoint == null )
				return null;
			else
				return getPoint(p.prevPoint);
		}
		else
		{
			if (p.nextPoint == null)
				return null;
			else
				return getPoint(p.nextPoint);
		}
	}
	
	public void moveTo(string pName)
	{
		// An unknown name gives null, and Update then clears walking.
		currentPoint = getPoint(pName);
		walking = true;
		calcDirection();
	}
	
	public void abortMove()
	{
		curPause = -0.01f;
		walking = false;
		// currentPoint is kept, but dist is reset so the next move starts arrival detection fresh.
		dist = float.MaxValue;
	}
	
	public void stopMove(bool needProc = true)
	{
		curPause = -0.01f;
		// Does nothing when not walking; with needProc false it only halts without advancing.
		if (walking)
		{
			walking = false;
			if (needProc)
			{
				currentPoint = getNextPoint(currentPoint, reverseMoving);
				if (currentPoint == null)
				{
					if (walker != null)
					{
						walker.SendMessage("wayDone");
						Traning.changeState(EnableAction.MOB_COME, null);
					}
				}
				else
				{
					walking = true;
					calcDirection();
				}
			}
		}
	}
	
	public void calcDirection()
	{
		// Reset so the new target is not compared against the old target's distance.
		dist = float.MaxValue;
		if (currentPoint == null || walker == null)
			return;
		
		float gapX, gapZ;
        gapZ = Mathf.Abs(trans.localPosition.z - currentPoint.point.transform.localPosition.z);
        gapX = Mathf.Abs(trans.localPosition.x - currentPoint.point.transform.localPosition.x);
        // Faces along the larger gap, e.g. gapX=1, gapZ=3 with the target further along z gives
        // MOVEFORW.
        if (gapX < gapZ)
        {
            if (trans.localPosition.z < currentPoint.point.transform.localPosition.z)
                walker.ChangeViewState(AnimationSituation.MOVEFORW);
            else
                walker.ChangeViewState(AnimationSituation.MOVEBACK);
        }
        else
        {
            if (trans.localPosition.x < currentPoint.point.transform.localPosition.x)
                walker.ChangeViewState(AnimationSituation.MOVERIGHT);
            else
                walker.ChangeViewState(AnimationSituation.MOVELEFT);
        }
	}
	
    void Update()
	{
		if (currentPoint == null)
		{
			walking = false;	
		}
		if (walking)
		{
			if (curPause >= 0)
			{
				curPause -= Time.deltaTime;
				if (curPause < 0)
				{
					// stopMove resets curPause to -0.01 and advances to the next point.
					stopMove();
				}
					
			}
			else
			{
				trans.localPosition = Vector3.MoveTowards(trans.localPosition, currentPoint.point.transform.localPosition, Time.deltaTime * currentPoint.speed);
				newDist = Vector3.SqrMagnitude(trans.localPosition - currentPoint.point.transform.localPosition);	
				if (newDist < 0)
					newDist = -newDist;
				// Arrival is seen one frame after reaching the point: distances 4, 1, 0, 0 trigger
				// on the second 0, since 0 <= 0.
				if (dist <= newDist )
				{
					dist = float.MaxValue;
					// Plays only on forward runs, delayed by the point's pause.
					if (currentPoint.arrivalSound && !reverseMoving && SoundControl.instance.enableSounds)
						walker.gameObject.audio.PlayDelayed(currentPoint.pause);
					if (currentPoint.pause > 0f )
					{
						curPause = currentPoint.pause;
						// Update's pause branch later calls stopMove once curPause drops below
						// zero.
						walker.ChangeViewState(AnimationSituation.STAY);
						if (askOnStop)
						{
						}
					}
					else
					{
						stopMove();
					}
				}
				else
				{
					dist = newDist;
				}
			}
		}
	}

}
