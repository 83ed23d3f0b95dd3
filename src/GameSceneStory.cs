using System.Text.Json;
using UnityEngine;

// The story quests: StoryList with its rows (data in Resources/story.json) and the StoryWindow that a row of
// the HUD's quest list opens, with the quest's text, its requests, its reward and the close button that
// claims a done quest.
public static partial class GameScene
{
	static void BuildStory(Transform managers)
	{
		TextAsset text = (TextAsset)Resources.Load("story", typeof(TextAsset));
		StoryList list = Make<StoryList>("StoryList", managers);
		list.storyQuests = Rows<StoryQuest[]>(JsonDocument.Parse(text.text).RootElement, "storyQuests");
		list.gameObject.SetActive(true);
	}

	static StoryWindow StoryWindowObject(Transform parent, Vector3 centre)
	{
		StoryWindow w = Make<StoryWindow>("StoryWindow", parent);
		w.transform.localPosition = centre;
		w.face = Sprite("Face", w.transform, "");
		w.text = Label("Text", w.transform, "");
		w.requests = NAItems(w.transform);
		w.requests.name = "Requests";
		w.rewards = NAItems(w.transform);
		w.rewards.name = "Rewards";
		w.rewards.transform.localPosition = new Vector3(0f, -150f, 0f);
		w.closeButton = GuiButton<StoryClose>("CloseButton", w.transform, new Vector3(0f, -300f, 0f), "");
		w.closeLabel = w.closeButton.transform.Find("Label").GetComponent<UILabel>();
		return w;
	}
}
