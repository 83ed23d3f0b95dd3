using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The story quests, authored in storyQuests and found by name in Quests. Their state is saved under the
/// profile key "story" as {"sq_&lt;name&gt;": isComplete, "sq_seen_&lt;name&gt;": 1}, the fields the older
/// profile format kept.
/// </summary>
public class StoryList : MonoBehaviour
{
	public static StoryList instance;
	public StoryQuest[] storyQuests;
	public Dictionary<string, StoryQuest> Quests = new Dictionary<string, StoryQuest>();
	public static string serializedData = string.Empty;
	/// <summary>
	/// isComplete as authored, restored before loaded state is applied.
	/// </summary>
	Dictionary<string, int> authored = new Dictionary<string, int>();

	void Awake()
	{
		instance = this;
		foreach (StoryQuest q in storyQuests)
		{
			Quests[q.name] = q;
			authored[q.name] = q.isComplete;
		}
	}

	/// <summary>
	/// Quests open now: level reached, not closed, every parent closed.
	/// </summary>
	public static List<StoryQuest> active
	{
		get
		{
			List<StoryQuest> list = new List<StoryQuest>();
			foreach (StoryQuest q in instance.storyQuests)
				if (q.checkActive())
					list.Add(q);
			return list;
		}
	}

	public static void unSerialize()
	{
		JSONObject data = string.IsNullOrEmpty(serializedData) ? null : new JSONObject(serializedData);
		foreach (KeyValuePair<string, StoryQuest> q in instance.Quests)
		{
			q.Value.isComplete = instance.authored[q.Key];
			q.Value.seen = false;
			q.Value.progress = false;
			if (data == null)
				continue;
			if (data.HasField("sq_" + q.Key))
				q.Value.isComplete = (int)data.GetField("sq_" + q.Key).n;
			q.Value.seen = data.HasField("sq_seen_" + q.Key);
		}
	}

	public static string Serialize()
	{
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
		foreach (KeyValuePair<string, StoryQuest> q in instance.Quests)
		{
			data.AddField("sq_" + q.Key, q.Value.isComplete);
			if (q.Value.seen)
				data.AddField("sq_seen_" + q.Key, 1);
		}
		serializedData = data.print();
		return serializedData;
	}

	/// <summary>
	/// A ruby speed-up of product completes the open speed-up quests that ask for it.
	/// </summary>
	public static void speedUp(string product)
	{
		foreach (StoryQuest q in active)
			if (q.myType == StoryQuestType.SPEEDUP && q.request.Length > 0 && q.request[0].name == product)
				q.isComplete = 1;
	}
}
