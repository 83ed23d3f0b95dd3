/*
 * Tracks placed game entities as children of one PlayerEntities object and looks them up by name,
 * state, territory, position, type or ID. New entities are built from JSON through
 * Entities.LoadEntity, and the string-name overload then picks the new entity up for placement.
 * Serialize writes all entities, active or not, into one JSON array. checkSeeds decides which
 * required crops are not yet growing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerEntities : MonoBehaviour
{
	public static PlayerEntities instance;
	public string serializedEntities;
	public bool renestPets;

	private void Awake()
	{
		instance = this;
	}

	public static EntityBase AddEntity(MonoBehaviour sender, JSONObject entityData)
	{
		EntityBase entity = Entities.LoadEntity(entityData);
		if (sender)
		{
			// The sender is notified with the new entity; a sender without an OnAddEntity handler
			// is ignored.
			sender.SendMessage("OnAddEntity", entity, SendMessageOptions.DontRequireReceiver);
		}

		return entity;
	}

	public static EntityBase AddEntity(MonoBehaviour sender, string name, bool frozen = false)
	{
		JSONObject newData = new JSONObject();
		newData.AddField("asset", name);
		if (frozen)
			newData.AddField("frozen", true);

		EntityBase entity = AddEntity(sender, newData);

		// The new entity becomes the control target and enters move mode with normal control
		// disabled. If move mode cannot start, only a log line is written.
		Control.instance.ChangeCurrentTarget(entity.gameObject);
		Control.Disable();
		entity.AttachToParent();
		if (!ControlMoveTarget.Enable())
			Debug.Log("cant move");

		return entity;
	}

	public static string Serialize()
	{
		JSONObject array = new JSONObject(JSONObject.Type.ARRAY);

		EntityBase[] entities = getEnteties();

		// The first array element is the Entities.Serialize output. Entity records follow, and
		// entities returning null are left out.
		array.Add(Entities.Serialize());

		foreach (EntityBase item in entities)
		{
			JSONObject entityData = item.Serialize();
			if (entityData != null)
			{
				array.Add(entityData);
			}
		}

		return array.print();
	}

	public static void destroyNow()
	{
		EntityBase[] entities = getEnteties();

		foreach (EntityBase item in entities)
		{
			if (item != null && item.gameObject != null)
			{
				Entities.DestroyEntity(item.gameObject);
			}
		}
	}

	public static EntityBase[] getEnteties(string pName = "", string pState = "", int pTerrID = -1, float pX = 0, float pZ = 0, bool first = false)
	{
		// With no name and no state, every child entity is returned, inactive ones included. The
		// territory and position arguments then have no effect.
		if (pName == string.Empty && pState == string.Empty)
			return instance.gameObject.GetComponentsInChildren<EntityBase>(true);

		List<EntityBase> hRes = new List<EntityBase>();
		EntityBase[] hPool = getEnteties();

		foreach (var hEnt in hPool)
		{
			if (pName == string.Empty || hEnt.name == pName)
				if (pState == string.Empty || (hEnt.currentState != null && hEnt.currentState.name == pState))
				{
					if (pTerrID > -1)
					{
						if (hEnt.territory_id == pTerrID)
						{
							// A coordinate of 0 means no filter on that axis; other values must
							// match the position exactly.
							if (pX != 0)
							{
								Vector3 pos = hEnt.gameObject.transform.position;
								if (pos.x != pX)
									continue;					
							}

							if (pZ == 0 || hEnt.gameObject.transform.position.z == pZ)
							{
								hRes.Add(hEnt);
								if (first)
									break;
							}
						}
					}
					else
					{
						hRes.Add(hEnt);
						if (first)
							break;
					}
				}
		}

		// No match gives null, not an empty array, and first=true yields at most one element.
		if (hRes.Count < 1)
			return null;

		hPool = new EntityBase[hRes.Count];
		
		for (int i = 0; i < hRes.Count; i++)
			hPool[i] = hRes[i];

		return hPool;
	}

	public static T GetEntityByID<T>(string pID) where T : EntityBase
	{
		var c = instance.gameObject.GetComponentsInChildren<T>(true);
		
		foreach (var item in c)
		{
			if (item.ID == pID)
				return item;
		}

		return null;
	}

	public static List<T> GetEntities<T>(EntityTypes pType, string pName="") where T : EntityBase
	{
		var c = instance.gameObject.GetComponentsInChildren<T>(true);
		List<T> toReturn = new List<T>();
		
		foreach (var item in c)
		{
			if (item.WhoAmI == pType)
			{
				if(string.IsNullOrEmpty(pName) || pName == item.name)
					toReturn.Add(item);
			}
		}

		return toReturn;
	}

	public static List<string> checkSeeds(List<QuestItem> pReq)
	{
		ItemPrice[] req = new ItemPrice[pReq.Count];
		int i = 0;
		foreach (QuestItem item in pReq)
		{
			req[i++] = new ItemPrice(item.itemName, item.count);
		}

		return checkSeeds(req);
	}

	public static List<string> checkSeeds(ItemPrice[] req)
	{
		if (LastSeed.confirmed)
		{
			// A confirmed last seed is consumed: the flag is reset and this call returns null, so
			// the next call checks normally.
			LastSeed.confirmed = false;
			return null;
		}

		if (req.Length > 0)
		{
			List<string> toplant = new List<string>();

			foreach (var item in req)
			{
				// Only an exact stock match counts: needing 3 with 3 owned qualifies, but 4 owned
				// does not. A garden bed under Player already in that item's state also blocks it.
				if (PlayerItems.itemCount(item.typeName) == item.count && Items.GetItemType(item.typeName).plantable)
				{
					bool plant = true;

					EntityBase[] grdbeds = Player.instance.GetComponentsInChildren<EntityBase>();

					foreach (var grdItem in grdbeds)
					{
						if (grdItem.WhoAmI == EntityTypes.GARDENBED)
						{
							if (grdItem.currentState.name == item.typeName)
							{
								plant = false;
								break;
							}
						}
					}

					if (plant)
						toplant.Add(item.typeName);
				}
			}

			if (toplant.Count > 0)
				return toplant;
		}

		return null;
	}
}
