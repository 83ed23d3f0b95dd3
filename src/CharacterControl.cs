/*
 * Walks a CharacterController toward a target point on the horizontal plane and keeps the walk,
 * run and idle animations matched to the movement. SetTargetPoint starts a walk, and Update calls
 * Move each frame and picks the animation. StopMovement, or reaching the target, ends the walk.
 */
using UnityEngine;

public class CharacterControl : MonoBehaviour
{
	void Start( )
	{
		controller = GetComponent<CharacterController>();
	}

	public float speed = 0.7f;
	public bool move = false;
	private float stopDistance = 0.1f;
	public bool run = false;
	public string idleAnimation;
	public string walkAnimation;
	public string runAnimation;
	
	private string currentAnimation = "";
	
	void Update()
	{
		if(Move())
		{
			if(run)
				Play(runAnimation);
			else
				Play(walkAnimation);
		}
		else
		{
			// Only a walk or run is replaced by idle, so other animations started through Play
			// keep running.
			if(currentAnimation==walkAnimation||currentAnimation==runAnimation)
				Play(idleAnimation);
		}
	}
	
	public void Play(string animationName)
	{
		// Cross-fades only when the animation changes, so calling Play every frame does not
		// restart the clip.
		if(currentAnimation != animationName)
		{
			animation.CrossFade(animationName);
			currentAnimation = animationName;
		}
	}
	
	public void Idle()
	{
		Play(idleAnimation);
	}
	
	public void Teleport(Transform teleportPoint)
	{
		StopMovement();
		transform.position = teleportPoint.position;
		transform.eulerAngles = teleportPoint.eulerAngles;
	}
	
	private Vector3 targetPoint;
	public void SetTargetPoint(Vector3 newPoint)
	{
		targetPoint = newPoint;
		move = true;
	}
	
	public void StopMovement()
	{
		move = false;
		moveSpeed = 0;
		run = false;
	}
	public void LookAtTargetPoint()
	{
		transform.LookAt(new Vector3(targetPoint.x, transform.position.y, targetPoint.z));
	}
	
	CharacterController controller; 
	private float moveSpeed = 0;
	
	private bool Move()
	{
		if(!move) return false;
		
		LookAtTargetPoint();
		
		float distance = Vector3.Distance(transform.position, new Vector3(targetPoint.x, transform.position.y, targetPoint.z)) ;
		// Within 0.1 units on the horizontal plane the target counts as reached.
		if(distance<stopDistance) 
		{	

			StopMovement();
			return false;
		}

		// The step depends on speed alone; run only picks the animation. At speed 0.7 and 60
		// frames per second the forward step is about 0.0117 units, with an equal downward
		// component added.
		moveSpeed = Time.deltaTime * speed;
		Vector3 direction = transform.TransformDirection(Vector3.forward);
		controller.Move( (direction + new Vector3(0, -1, 0)) * moveSpeed);
	
		if(transform.position.y<0) transform.position=new Vector3(transform.position.x, 0, transform.position.z);
		return true;
	}
}
