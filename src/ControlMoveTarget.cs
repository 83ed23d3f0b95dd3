using UnityEngine;

/// <summary>
/// Moving mode for Control.currentTargetEntity: a new purchase or an entity picked by a long
/// press follows the pointer over the grid until Control confirms (free spot) or cancels
/// (collision) on release. A purchase is paid on confirm; while the window for missing coins or
/// room is open the entity waits where it was put.
/// </summary>
public class ControlMoveTarget : MonoBehaviour
{
	public static bool enable = false;

	static ControlMoveTarget instance;
	static EntityBase entity;
	static bool isNewEntity;
	static Vector3 startPosition;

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
		Control.Disable();
		return true;
	}

	void Update()
	{
		if (!enable || entity == null)
			return;
		if (!Input.GetMouseButton(0))
			return;
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast(ray, out hit, 100f, Control.instance.groundMask))
		{
			if (entity.mapObject != null)
				entity.mapObject.Normalize(hit.point);
			else
				entity.transform.position = new Vector3(hit.point.x, entity.transform.position.y, hit.point.z);
		}
	}

	/// <summary>
	/// Puts the entity down. A purchase is paid first (coins short: the not-enough window, which
	/// calls back here once bought); an animal goes into a yard with room (no room: the room
	/// window, which calls back here).
	/// </summary>
	public static void OnConfirmButton()
	{
		if (entity == null)
			return;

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
		entity = null;
		enable = false;
		placedEntity.placed();
		Control.Enable();
	}

	/// <summary>
	/// A new entity is destroyed; a moved one goes back where it stood.
	/// </summary>
	public static void OnCancelButton()
	{
		if (entity == null)
		{
			enable = false;
			return;
		}
		EntityBase e = entity;
		entity = null;
		enable = false;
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
