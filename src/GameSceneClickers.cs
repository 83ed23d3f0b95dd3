using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

// The clickers: ClickerQuest with its rows, each row's pickup template (an EntityClicker that a touch finds by
// its collider and that stands on no map cells). The data is in Resources/clickers.json.
public static partial class GameScene
{
	static void BuildClickers(Transform managers)
	{
		TextAsset text = (TextAsset)Resources.Load("clickers", typeof(TextAsset));
		JsonElement data = JsonDocument.Parse(text.text).RootElement;
		ClickerQuest quest = Make<ClickerQuest>("ClickerQuest", managers);
		quest.maxActivaLevel = data.GetProperty("maxActivaLevel").GetInt32();
		List<Clicker> rows = new List<Clicker>();
		foreach (JsonElement c in data.GetProperty("clickers").EnumerateArray())
		{
			Clicker row = (Clicker)Value(typeof(Clicker), c.GetProperty("row"));
			row.entity = ClickerTemplate(c.GetProperty("entity").GetString());
			rows.Add(row);
		}
		quest.clickers = rows.ToArray();
		quest.gameObject.SetActive(true);
	}

	static EntityClicker ClickerTemplate(string name)
	{
		GameObject go = Make(name, Templates);
		go.layer = LayerClickable;
		EntityClicker clicker = Add<EntityClicker>(go);
		BoxCollider box = Collider(go, new Vector3(TheMap.cellW, TheMap.cellH, TheMap.cellW));
		// Over the tree it stands on, so a touch finds it before the tree.
		box.center = new Vector3(0f, box.size.y * 1.5f, 0f);
		clicker.player = Textured(go);
		clicker.texturedObject = clicker.player.gameObject;
		go.SetActive(true);
		return clicker;
	}
}
