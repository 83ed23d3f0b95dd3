/*
 * Splits the farm into Sections that stay locked until the player's level reaches userLevel. Each
 * Section turns its child entities into JSON and restores them. The Sections singleton caches all
 * section data as one JSON array string in the static SerializedObjects. Its loadData parses that
 * string and gives each record to the section with the same sectionNumber. Afterwards it runs
 * CheckCollider on every section to unlock it and launch its entities. getEnteties filters all
 * entities by name and state.
 */
using UnityEngine;
using System.Collections.Generic;

public class Section : MonoBehaviour, iClickable
{
	public int sectionNumber = 0;
	public int userLevel = 1;
	/// <summary>
	/// Blocking collider destroyed once the level requirement is met.
	/// </summary>
	public Collider collide;
	public GameObject[] notifyObjectsOnLevelUp; //объекты, о которых необходимо уведомить, когда достигнут нужный уровень
	/// <summary>
	/// Sent with DontRequireReceiver, so objects lacking the method are skipped silently.
	/// </summary>
	public string notificationMethodName;
	
	public void NotyfyObjectsOnLevelUp()
	{
		for(int i=0; i<notifyObjectsOnLevelUp.Length; i++)
		{
			notifyObjectsOnLevelUp[i].SendMessage(notificationMethodName, SendMessageOptions.DontRequireReceiver);
		}
	}
			
	
	public void CheckCollider(){
        // Notifies on every call, whatever the player's level.
        NotyfyObjectsOnLevelUp();
		if (Player.instance.level >= userLevel)
		{
			if (collide != null)
				Destroy(collide);
		}
		// Includes inactive entities, which are activated here.
		EntityBase[] es = GetComponentsInChildren<EntityBase>(true);
		foreach (EntityBase e in es)
		{
			if (!e.gameObject.activeSelf)
				e.gameObject.SetActive(true);
            Collider c = e.gameObject.GetComponent<Collider>();
            if (c != null)
				c.enabled = Player.instance.level >= userLevel;
			e.lounch(false);
		}

	}
	
	
	public JSONObject Serialize()
	{
		// A locked section returns null, and Sections.Serialize drops it.
		if (Player.instance.level >= userLevel)
		{
			JSONObject ret = new JSONObject(JSONObject.Type.OBJECT);
			ret.AddField("sectionNumber", sectionNumber);
			JSONObject entities = new JSONObject(JSONObject.Type.ARRAY);
			EntityBase[] es = GetComponentsInChildren<EntityBase>(true);
			foreach (EntityBase e in es)
			{
				// EntityGarbage entities are skipped both when saving and when loading.
				if (e.GetType() != typeof(EntityGarbage))
				{
					JSONObject ent = e.Serialize();
					if (ent != null)
						entities.Add(ent);
				}
			}
			
			ret.AddField("entities", entities);
			return ret;
		}
		return null;
	}
	
	public void loadData(JSONObject data)
	{
		if (data.HasField("entities"))
		{
			JSONObject entities = data.GetField("entities");
			EntityBase[] es = GetComponentsInChildren<EntityBase>(true);
			foreach (JSONObject eData in entities.list)
			{
				// Each record goes to the first non-garbage entity whose GameObject name equals
				// "asset"; two records with the same asset both land on that entity.
				string name = eData.GetField("asset").str;
				foreach (EntityBase e in es)
				{
					if (e.GetType() != typeof(EntityGarbage) && e.name == name)
					{
						e.LoadParameters(eData);
						break;
					}
				}
			}
		}
	}
	
	//===========iClickable==============
	
	public bool operationEnabled()
	{
		if (Player.instance.level >= userLevel)
			return true;
		return false;
	}
	
	public void OnClick()
	{
		if (Player.instance.level >= userLevel)
			Destroy(collide);
		// blockWait is called whether or not the section is unlocked.
		GUID.instance.blockWait(userLevel);
	}
	
	public void ShowMenu()
	{
	}
	
	public EntityBase getElementAtPoint(Vector3 pPoint, PlaintState pState)
	{
        return null;

	}
	
	public void AnimateClick(){}
	public bool canMove() {return false;}
	public bool canClick() {if (Profile.MyFarm) return true; return false;}
}


public class Sections : MonoBehaviour
{
	public static Sections instance;
	/// <summary>
	/// While true, every Serialize call rebuilds; this class never clears it.
	/// </summary>
	public static bool changed = false;
	public static string SerializedObjects = string.Empty;
	
	void Awake()
	{
		instance = this;
	}
	
	public string Serialize(bool reBuild = false)
	{
		// Otherwise the cached string is returned as is.
		if (SerializedObjects == string.Empty || reBuild || changed)
		{
			// Without the includeInactive flag, inactive sections are left out.
			Section[] sections = GetComponentsInChildren<Section>();
			SerializedObjects = string.Empty;
			JSONObject ret = new JSONObject(JSONObject.Type.ARRAY);
			foreach (Section s in sections)
			{
				JSONObject sectionData = s.Serialize();
				if (sectionData != null)
					ret.Add(sectionData);
			}
			SerializedObjects = ret.print();
		}
		return SerializedObjects;
	}
	
	public void loadData()
	{
		// With nothing stored, entities are left untouched and CheckCollider is not run.
		if (SerializedObjects == null || SerializedObjects == string.Empty)
			return;
		
		foreach (KeyValuePair<string, Friend> i in Friends.instance.friends)
		{
			i.Value.works = 0;	
		}
		
		JSONObject data = new JSONObject(SerializedObjects);
		Section[] sections = GetComponentsInChildren<Section>();
		foreach (JSONObject section in data.list)
		{
			// The number comes back as a JSON float and is cast to int; records with no matching
			// section are ignored.
			int number = (int)(section.GetField("sectionNumber").n);
			foreach (Section s in sections)
			{
				if (s.sectionNumber == number)
				{
					s.loadData(section);
					break;
				}
			}
		}
		
		// Runs after all records are applied, so entities launch with their loaded parameters.
		foreach (Section s in sections)
			s.CheckCollider();
	}
	
	public static EntityBase[] getEnteties(string pName = "", string pState = "")
	{
		if (!instance)
			return null;
		if (pName == string.Empty && pState == string.Empty)
			return instance.gameObject.GetComponentsInChildren<EntityBase>(true);
		List<EntityBase> es = new List<EntityBase>();
		EntityBase[] all = getEnteties();
		foreach (EntityBase e in all)
		{
			// An empty filter matches any value; an entity with a null currentState fails a state
			// filter.
			if (pName == string.Empty ||  e.name == pName)
				if (pState == string.Empty || ( e.currentState != null && e.currentState.name == pState))
					es.Add(e);
		}
		all = new EntityBase[es.Count];
		for (int i=0;i<es.Count;i++)
			all[i] = es[i];
		return all;
	}
	
	
}
