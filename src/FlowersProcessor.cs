using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flowers to pick on the own farm, made together with the hidden objects. A tap near a flower
/// picks it and rolls dropItems. The flowers standing are kept in serialized (a JSON array of
/// X/Z positions) so a reload brings the same ones back; when none is left a new set grows.
/// </summary>
public class FlowersProcessor : MonoBehaviour
{
	public static FlowersProcessor instance;
	public static string serialized = string.Empty;

	public GameObject flowerPrefab;
	public int count = 3;
	public EntityDropItem[] dropItems;

	static List<GameObject> flowers = new List<GameObject>();

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Brings back the saved flowers, or plants a new set when none is saved.
	/// </summary>
	public void generate()
	{
		killAll();
		JSONObject saved = new JSONObject(serialized == null ? string.Empty : serialized);
		if (saved.list != null && saved.list.Count > 0)
		{
			foreach (JSONObject f in saved.list)
			{
				if (f != null && f.HasField("X"))
					plant(new Vector3(f.GetField("X").n, 0f, f.GetField("Z").n));
			}
		}
		else
		{
			for (int i = 0; i < count; i++)
				plant(TheMap.FindRandomFreePlace(1, 1));
		}
		save();
	}

	void plant(Vector3 pos)
	{
		if (flowerPrefab == null)
			return;
		GameObject g = (GameObject)Instantiate(flowerPrefab);
		g.name = g.name.Replace("(Clone)", string.Empty);
		g.transform.parent = transform;
		g.transform.position = pos;
		MapObject mo = g.GetComponent<MapObject>();
		if (mo != null)
			mo.normalize();
		flowers.Add(g);
	}

	/// <summary>
	/// Removes the flower objects; what is saved stays for the next generate.
	/// </summary>
	public static void killAll()
	{
		foreach (GameObject g in flowers)
			Entities.DestroyEntity(g);
		flowers.Clear();
	}

	/// <summary>
	/// Picks the flower near the ground point; false when there is none.
	/// </summary>
	public static bool hit(Vector3 point)
	{
		foreach (GameObject g in flowers)
		{
			if (g == null || Vector3.SqrMagnitude(g.transform.position - point) >= 0.35f)
				continue;
			if (instance != null && instance.dropItems != null)
			{
				foreach (EntityDropItem drop in instance.dropItems)
				{
					int n = UnityEngine.Random.Range(drop.minCount, drop.maxCount);
					if (UnityEngine.Random.Range(0, 100) < drop.chance && n > 0)
						PlayerItems.AddItem(drop.itemType, n, g, false, true);
				}
			}
			flowers.Remove(g);
			Entities.DestroyEntity(g);
			save();
			return true;
		}
		return false;
	}

	static void save()
	{
		JSONObject data = new JSONObject(JSONObject.Type.ARRAY);
		foreach (GameObject g in flowers)
		{
			JSONObject f = new JSONObject(JSONObject.Type.OBJECT);
			f.AddField("X", g.transform.position.x);
			f.AddField("Z", g.transform.position.z);
			data.Add(f);
		}
		serialized = data.print();
	}
}
