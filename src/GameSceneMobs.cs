using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

// The visitors and the map's expansion: the mobs under Scene with their routes (Resources/mobs.json), and
// the fence template's walls and sale tabs, laid out from the territories of TheMap.
public static partial class GameScene
{
	// Needs Scene and TheMap with its territories; fence is the template Game.fencePrefab points at.
	static void BuildMobs(GameObject fence)
	{
		TextAsset text = (TextAsset)Resources.Load("mobs", typeof(TextAsset));
		foreach (JsonElement m in JsonDocument.Parse(text.text).RootElement.GetProperty("mobs").EnumerateArray())
			Mob(m, Scene.instance.transform);
		Fence(fence, TheMap.instance.terrains);
	}

	// A mob starts inactive: Mobs.Find brings it out once the player's level reaches its minLevel. Its route
	// points are its siblings, since Pather walks in the parent's space. Its collider is on the child layer,
	// which Control tries first, so a visitor standing before a building is the one picked.
	static EntityMOB Mob(JsonElement data, Transform parent)
	{
		GameObject go = Make(data.GetProperty("name").GetString(), parent);
		go.layer = LayerChildClickable;
		EntityMOB mob = Add<EntityMOB>(go);
		Fill(mob, data.GetProperty("fields"));
		Vector3 size = (Vector3)Value(typeof(Vector3), data.GetProperty("size"));
		BoxCollider box = Collider(go, new Vector3(size.x * TheMap.cellW, size.z * TheMap.cellH, size.y * TheMap.cellW));
		box.center = new Vector3(0f, box.size.y / 2f, 0f);
		mob.player = Textured(go);
		mob.texturedObject = mob.player.gameObject;

		Pather path = Add<Pather>(go);
		List<PathPoint> points = new List<PathPoint>();
		foreach (JsonElement p in data.GetProperty("points").EnumerateArray())
		{
			PathPoint point = new PathPoint();
			point.name = p.GetProperty("name").GetString();
			point.nextPoint = p.GetProperty("nextPoint").GetString();
			point.prevPoint = p.GetProperty("prevPoint").GetString();
			point.speed = p.GetProperty("speed").GetSingle();
			point.pause = p.GetProperty("pause").GetSingle();
			point.point = Make(go.name + "_" + point.name, parent);
			point.point.transform.localPosition = (Vector3)Value(typeof(Vector3), p.GetProperty("position"));
			point.point.SetActive(true);
			points.Add(point);
		}
		path.points = points.ToArray();
		go.transform.localPosition = path.points[0].point.transform.localPosition;
		return mob;
	}

	// A wall on each side of each territory (nextTo the territory beyond it, -1 at the map's edge) and a sale
	// tab in each territory but the first (Tabs[i] stands in territory i + 1). TheMap.wallCleaner keeps, in
	// each copy, the walls around the owned land and the tab of the first territory still for sale.
	static void Fence(GameObject fence, closedTerrain[] terrains)
	{
		GameObject[] tabs = new GameObject[terrains.Length - 1];
		string[] sideNames = { "W", "E", "S", "N" };
		Vector3[] outward = { Vector3.left, Vector3.right, Vector3.back, Vector3.forward };
		foreach (closedTerrain t in terrains)
		{
			Vector3 half = new Vector3(t.width * TheMap.cellW, 0f, t.height * TheMap.cellH) / 2f;
			Vector3 centre = t.transform.position + half;
			for (int i = 0; i < outward.Length; i++)
			{
				Wall wall = Make<Wall>("Wall" + t.terrainNumber + sideNames[i], fence.transform);
				wall.myTerr = t.terrainNumber;
				wall.nextTo = -1;
				Vector3 side = centre + Vector3.Scale(outward[i], half);
				foreach (closedTerrain n in terrains)
					if (n != t && Inside(n, side + outward[i] * 0.1f))
						wall.nextTo = n.terrainNumber;
				wall.transform.localPosition = side;
				wall.gameObject.SetActive(true);
			}
			if (t.terrainNumber > 0)
			{
				GameObject tab = Make("SaleTab" + t.terrainNumber, fence.transform);
				tab.transform.localPosition = centre;
				tab.SetActive(true);
				tabs[t.terrainNumber - 1] = tab;
			}
		}
		fence.GetComponent<SaleTabs>().Tabs = tabs;
	}

	static bool Inside(closedTerrain t, Vector3 point)
	{
		Vector3 p = t.transform.position;
		return point.x > p.x && point.x < p.x + t.width * TheMap.cellW && point.z > p.z && point.z < p.z + t.height * TheMap.cellH;
	}
}
