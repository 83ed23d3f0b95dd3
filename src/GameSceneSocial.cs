using UnityEngine;

// The social side: the login button in the settings and in the level-up window (whose share box takes a
// tap), the friends' quests (log in, like, invite) with their window and the HUD button that opens it,
// and the help-click mark with its drops that the entities show on a friend's farm.
public static partial class GameScene
{
	// After the settings and level-up windows and Friends; before the entity templates are built.
	static void BuildSocial()
	{
		GUID guid = GUID.instance;
		Transform g = guid.transform;
		Vector3 centre = -g.localPosition;

		GuiButton<FBButton>("FBButton", guid.settingsWindow.transform, new Vector3(0f, -200f, 0f), Language.GetValue("FB_LOGIN"));
		LUWindow lu = guid.LevelUpWindow;
		lu.loginButton.transform.localPosition = new Vector3(0f, -200f, 0f);
		lu.loginButton.layer = LayerUI;
		Collider(lu.loginButton, new Vector3(300f, 80f, 1f));
		lu.loginButton.AddComponent<FBButton>();
		lu.checker.gameObject.layer = LayerUI;
		lu.checker.transform.localPosition = new Vector3(0f, -200f, 0f);
		Collider(lu.checker.gameObject, new Vector3(300f, 80f, 1f));

		FBQuestWindow w = Window<FBQuestWindow>("FBQuestWindow", g, centre);
		w.title = Label("Title", w.transform, "");
		w.buttons = new FBQuestItem[3];
		for (int i = 0; i < w.buttons.Length; i++)
		{
			FBQuestItem item = Add<FBQuestItem>(GuiButton("Quest" + (i + 1), w.transform, new Vector3(500f, 100f, 1f)));
			item.transform.localPosition = new Vector3(0f, 150f - i * 130f, 0f);
			item.FBType = i + 1;
			item.buttonText = Label("Label", item.transform, "");
			item.rewardText = Label("Reward", item.transform, "");
			item.doneFlag = Sprite("Done", item.transform, "ico_but_ok");
			item.gameObject.SetActive(true);
			w.buttons[i] = item;
		}
		GuiButton<FBQuestClose>("CloseButton", w.transform, new Vector3(400f, 250f, 0f), Language.GetValue("CLOSE"));
		Friends.instance.questWindow = w;
		Friends.instance.likePage = "https://example.com/farm";

		FBQuestButton open = GuiButton<FBQuestButton>("FBQuestButton", g.Find("HUD/RightBar"), new Vector3(200f, 2f * centre.y + 80f, 0f), null);
		Sprite("Icon", open.transform, "but_ico_fb");

		// The help mark over the farm's working objects: a help click gives a coin or two, now and then
		// a point of experience.
		foreach (string name in new string[] { "garden_bed", "bakery", "coop", "tree" })
		{
			clickIco help = Make<clickIco>("clickIco", Templates.Find(name));
			help.transform.localPosition = new Vector3(0.3f, 0.8f, 0.3f);
			help.drop = new EntityDropItem[] { HelpDrop("coin", 1, 3, 100), HelpDrop("experience", 1, 2, 30) };
			help.gameObject.SetActive(true);
		}
	}

	static EntityDropItem HelpDrop(string item, int min, int max, int chance)
	{
		EntityDropItem drop = new EntityDropItem(item);
		drop.minCount = min;
		drop.maxCount = max;
		drop.chance = chance;
		return drop;
	}
}
