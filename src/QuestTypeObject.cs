/*
 * Describes quests as data: a QuestType holds a name, a building, required items and reward items,
 * and round-trips through JSON via its JSONObject constructor and serialize under the keys "name",
 * "building", "onway", "required" and "reward". QuestItem pairs an item name with a count and is
 * serialized the same way. Its haveCount is filled only by checkDone, from PlayerItems. ItemWeight
 * and ItemQuestWeight are plain field holders with no methods beyond an empty constructor.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class QuestType
{
    public string name;
    public string building;
    public List<QuestItem> requiredItems = new List<QuestItem>();
    public List<QuestItem> rewardItems = new List<QuestItem>();

    public bool isDone = false;
    public bool onWay = false;

    public int minLevel;
    public int maxLevel;
    public long coolDown;

    public QuestType(string pName, string pBuilding)
    {
        name = pName;
        building = pBuilding;
    }

    public QuestType(JSONObject data)
    {
        name = data.GetField("name").str;
        building = data.GetField("building").str;
        // A missing "required" or "reward" field leaves that list empty, but "name", "building"
        // and "onway" are read without a null check.
        onWay = data.GetField("onway").b;

        requiredItems.Clear();
        JSONObject required = data.GetField("required");
        if(required != null)
        foreach (JSONObject qi in required.list)
	    {
            requiredItems.Add(new QuestItem(qi));
	    }

        rewardItems.Clear();
        JSONObject reward = data.GetField("reward");
        if(reward != null)
        foreach (JSONObject qi in reward.list)
        {
            rewardItems.Add(new QuestItem(qi));
        }
    }

    /// <summary>
    /// Merges by item name: adding ("wood", 2) to an existing wood entry of 3 gives 5, while an
    /// unknown name appends a new entry; null entries are skipped.
    /// </summary>
    public void addReward(string pName, int pCount)
    {
        for (int i = 0; i < rewardItems.Count; i++)
            if (rewardItems[i] != null && rewardItems[i].itemName == pName)
            {
                rewardItems[i].count += pCount;
                return;
            }

        rewardItems.Add(new QuestItem(pName, pCount));
    }

    public string localeName() { return Language.GetValue(name.ToUpper(), string.Empty); }
          
    public string localeBuilding() { return Language.GetValue(building.ToUpper(), string.Empty); }
    
    /// <summary>
    /// Every required item gets its haveCount refreshed, even after a shortfall is found. An empty
    /// list counts as done, and needing 3 while holding 2 gives false.
    /// </summary>
    public bool checkDone()
    {
        bool done = true;
        foreach (QuestItem qi in requiredItems)
		{
            qi.haveCount = PlayerItems.itemCount(qi.itemName);

            if(qi.count > qi.haveCount)
                done = false;
		}

        isDone = done;
        return done;
    }

    /// <summary>
    /// Writes only name, building, onWay and both item lists; isDone, the level range and coolDown
    /// are left out.
    /// </summary>
    public JSONObject serialize(bool rebuild = false)
    {
        JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
        data.AddField("name", name);
        data.AddField("building", building);
        data.AddField("onway", onWay);
        JSONObject required = new JSONObject(JSONObject.Type.ARRAY);
        foreach (QuestItem qi in requiredItems)
        {
            required.Add(qi.serialize());
        }
        data.AddField("required", required);

        JSONObject reward = new JSONObject(JSONObject.Type.ARRAY);
        foreach (QuestItem qi in rewardItems)
        {
            reward.Add(qi.serialize());
        }
        data.AddField("reward", reward);

        return data;
    }
}

[Serializable]
public class QuestItem
{
    public string itemName;
    public int count;
    public int haveCount;

    public QuestItem(JSONObject data)
    {
        itemName = data.GetField("name").str;
        // The cast truncates the JSON number, so 2.9 becomes 2.
        count = (int)data.GetField("count").n; ;
    }

    public QuestItem(string pName, int pCount)
    {
        itemName = pName;
        count = pCount;
    }

    public JSONObject serialize()
    {
        JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
        data.AddField("name", itemName);
        data.AddField("count", count);
        return data;
    }
}

[Serializable]
public class ItemWeight
{
    [ItemAttribute]
    public string itemName;
    public int weight;
    public int minLevel;

    public ItemWeight()
    { }
}

public class ItemQuestWeight : ItemWeight
{
    public string craftEntity = string.Empty;

    public int currentCount;
    /// <summary>
    /// Both craft counts default to 1 and craftEntity to an empty string.
    /// </summary>
    public int craftEntityCount = 1;
    public int craftEntityOthers = 1;

    public float craftComplexity;

    public EntityStateType craftState;
    public CraftComplexetyType craftType;

    public bool isInit;
}
