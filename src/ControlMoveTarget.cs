using UnityEngine;

/// <summary>
/// Moving mode for Control.currentTargetEntity: a new purchase or an entity picked by a long
/// press follows the pointer over the grid until Control confirms (free spot) or cancels
/// (collision) on release. A purchase is paid on confirm; while the window for missing coins or
/// room is open the entity waits where it was put. A purchase follows the pointer itself; a picked
/// entity moves as far as the pointer moves from where a touch went down, and a touch that does not
/// move it (the long press that picked it up, or a press on the rotate button beside it) leaves it
/// picked up when it ends.
/// </summary>
public class ControlMoveTarget : MonoBehaviour
{
	public static bool enable = false;

	static ControlMoveTarget instance;
	static EntityBase entity;
	static bool isNewEntity;
	static Vector3 startPosition;
	/// <summary>
	/// The release of the current touch leaves the entity picked up.
	/// </summary>
	static bool keepOnRelease;
	/// <summary>
	/// Where the current touch went down on the ground, and where the entity stood then.
	/// </summary>
	static Vector3 grabPoint;
	static Vector3 grabPosition;

	/// <summary>
	/// Starts moving the current target. A new entity is first put on a free spot near the middle
	/// of the view. Returns false when there is nothing to move.
	/// </summary>
	public static bool Enable(bool isNew = true)
	{
		EntityBase target = Control.currentTargetEntity;
		if (target == null)
			return false;
		if (instance == null)
			instance = new GameObject("ControlMoveTarget").AddComponent<ControlMoveTarget>();
		// One picked up before (a purchase dragged out of the shop meanwhile) goes back first.
		if (enable && entity != null && entity != target)
			OnCancelButton();

		entity = target;
		isNewEntity = isNew;
		startPosition = target.transform.position;
		if (target.mapObject != null)
			TheMap.unUse(target.mapObject);

		if (isNew && !string.IsNullOrEmpty(target.myBuilding))
		{
			// An animal starts in the first yard of its kind that can take it.
			foreach (EntityYard y in PlayerEntities.GetEntities<EntityYard>(EntityTypes.PADDOCK))
			{
				if (y.canAdd(target.name))
				{
					target.transform.position = y.transform.position;
					break;
				}
			}
		}
		else if (isNew)
		{
			Vector3 center = startPosition;
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
			if (Physics.Raycast(ray, out hit, 100f, Control.instance.groundMask))
				center = hit.point;
			int w = 1, h = 1;
			if (target.mapObject != null)
			{
				w = (int)target.mapObject.Gaborites.x;
				h = (int)target.mapObject.Gaborites.y;
			}
			target.transform.position = TheMap.FindFreePlace(center, w, h);
		}

		enable = true;
		keepOnRelease = !isNew;
		grab();
		if (!isNew)
		{
			// The long press's bar stays where the finger is, with the rotate button.
			if (!DragRotateBar.instance.isEnabled)
			{
				DragRotateBar.instance.Enabled(true);
				DragRotateBar.instance.SetCoord(Input.mousePosition);
			}
			DragRotateBar.instance.RotateButton.SetActive(true);
		}
		Control.Disable();
		return true;
	}

	/// <summary>
	/// The rotate button: the picked entity turns about, and the touch on the button does not put it down.
	/// </summary>
	public static void Rotate()
	{
		if (!enable || entity == null)
			return;
		entity.revert = !entity.revert;
		keepOnRelease = true;
	}

	static bool groundPoint(out Vector3 point)
	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		bool found = Physics.Raycast(ray, out hit, 100f, Control.instance.groundMask);
		point = hit.point;
		return found;
	}

	static void grab()
	{
		groundPoint(out grabPoint);
		grabPosition = entity.transform.position;
	}

	/// <summary>
	/// The release of the touch that picked the entity up (or turned it) keeps it picked up: true when
	/// Control's release is to do nothing.
	/// </summary>
	static bool keptOnRelease()
	{
		if (!keepOnRelease || !Input.GetMouseButtonUp(0))
			return false;
		keepOnRelease = false;
		return true;
	}

	/// <summary>
	/// The end of moving mode: the rotate button and the bar go.
	/// </summary>
	static void finish()
	{
		entity = null;
		enable = false;
		keepOnRelease = false;
		DragRotateBar.instance.Enabled(false);
	}

	void Update()
	{
		if (!enable || entity == null)
			return;
		if (Input.GetMouseButtonDown(0))
		{
			keepOnRelease = false;
			grab();
		}
		if (!Input.GetMouseButton(0))
			return;
		Vector3 point;
		if (!groundPoint(out point))
			return;
		if (!isNewEntity)
			point = grabPosition + point - grabPoint;
		Vector3 was = entity.transform.position;
		if (entity.mapObject != null)
			entity.mapObject.Normalize(point);
		else
			entity.transform.position = new Vector3(point.x, was.y, point.z);
		// Moved by this touch: its release puts the entity down.
		if (entity.transform.position != was)
			keepOnRelease = false;
	}

	/// <summary>
	/// Puts the entity down. A purchase is paid first (coins short: the not-enough window, which
	/// calls back here once bought); an animal goes into a yard with room (no room: the room
	/// window, which calls back here).
	/// </summary>
	public static void OnConfirmButton()
	{
		if (entity == null || keptOnRelease())
			return;
		if (!isNewEntity)
		{
			// A moved entity keeps its state and its work: only its place is new.
			EntityBase movedEntity = entity;
			finish();
			movedEntity.standsPlaced();
			Control.Enable();
			return;
		}

		if (entity.shopItem != null)
		{
			int price = entity.shopItem.priceVal;
			if (PlayerItems.itemCount(PlayerItems.coinName) < price)
			{
				// The entity stays where it was put while the window is open.
				enable = false;
				GUID.instance.notEnought(entity);
				return;
			}
		}

		if (!string.IsNullOrEmpty(entity.myBuilding))
		{
			EntityYard yard = entity.getMoveTarget() as EntityYard;
			// An animal outside every yard of its kind, or in a full one, cannot stay.
			if (yard == null || yard.itemName != entity.name || yard.items.Count >= yard.StackSlotMax)
			{
				OnCancelButton();
				return;
			}
			if (yard.items.Count >= yard.stackSlotAvail)
			{
				enable = false;
				GUID.instance.notEnoughtRoom(entity, yard);
				return;
			}
			entity.docked = true;
			entity.myBuildingObject = yard;
		}

		if (entity.shopItem != null && entity.shopItem.priceVal > 0)
			PlayerItems.RemoveItem(PlayerItems.coinName, entity.shopItem.priceVal, entity.gameObject, "buy");

		EntityBase placedEntity = entity;
		finish();
		placedEntity.placed();
		Control.Enable();
	}

	/// <summary>
	/// A new entity is destroyed; a moved one goes back where it stood.
	/// </summary>
	public static void OnCancelButton()
	{
		if (keptOnRelease())
			return;
		if (entity == null)
		{
			enable = false;
			return;
		}
		EntityBase e = entity;
		finish();
		if (isNewEntity)
		{
			Entities.DestroyEntity(e.gameObject);
		}
		else
		{
			e.transform.position = startPosition;
			if (e.mapObject != null)
				e.mapObject.normalize();
		}
		Control.Enable();
	}
}
