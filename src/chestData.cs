/*
 * Holds one chest's state: type, cooldown and reposition times, map position, six drop slots, and
 * which slots and chest buttons were opened, each kept as a string of index digits. A new chest
 * draws its drops at random; a saved one is rebuilt from JSON using serialize's keys.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class chestData
{
    public chestType type;
    public long nextGenTime;
    public long reposGenTime = 0;
    public float x;
    public float y;
    public ItemPrice[] dropItems = new ItemPrice[6];
    public ItemPrice superiorDrop = new ItemPrice("ruby", 50);
    public ItemPrice[] dropItemsGood = new ItemPrice[] { new ItemPrice("stone", 1), new ItemPrice("metal", 1), new ItemPrice("plank", 1), new ItemPrice("icon_saw", 1), new ItemPrice("icon_axe", 1), new ItemPrice("icon_pick", 1), new ItemPrice("icon_shovel", 1) };
    public ItemPrice[] dropItemsBad = new ItemPrice[]{   new ItemPrice("wheat", 2),  new ItemPrice("corn", 2),   new ItemPrice("cabbage", 2),
				new ItemPrice("beet", 2),    new ItemPrice("cane", 2),    new ItemPrice("carrot", 2),
				new ItemPrice("potato", 2),  new ItemPrice("pumpkin", 2), new ItemPrice("cotton", 2),
				new ItemPrice("flux", 2) };
    /// <summary>
    /// Slots 0 and 1 start opened.
    /// </summary>
    public string opened = "01";
    public string chestsOpened = string.Empty;

    public chestData(long pNext = 0) {
        // Random.Range with int bounds excludes the maximum, so the type values are 0 to 3.
        type = (chestType)Random.Range(0, 4);
        nextGenTime = pNext;
        // Only crops the player's level can make are drawn; fewer than two would make pool[pick]
        // fail.
        List<string> doable = Entities.canMake(Player.instance.level);
        List<ItemPrice> pool = new List<ItemPrice>();
        foreach (ItemPrice item in dropItemsBad) { 
            if (doable.Contains(item.typeName))
                pool.Add(item);
        }
        int pick = Random.Range(0, pool.Count); dropItems[0] = pool[pick]; pool.RemoveAt(pick);
        pick = Random.Range(0, pool.Count); dropItems[1] = pool[pick]; pool.RemoveAt(pick);

        // The type's numeric value limits how many leftover crops compete with the seven tool and
        // material items for slots 2 to 4. A value of 1 keeps up to 2 crops, giving 9 candidates;
        // 3 or more keeps none.
        int cropsKept = Mathf.Max(0, 3 - ((byte)type));

        while (pool.Count > cropsKept)
            pool.RemoveAt(Random.Range(0, pool.Count));

        pool.AddRange(dropItemsGood);

        pick = Random.Range(0, pool.Count); dropItems[2] = pool[pick]; pool.RemoveAt(pick);
        pick = Random.Range(0, pool.Count); dropItems[3] = pool[pick]; pool.RemoveAt(pick);
        // Slot 4 is drawn without removal because the pool is not used again; slot 5 is always the
        // 50 rubies.
        pick = Random.Range(0, pool.Count); dropItems[4] = pool[pick];
        dropItems[5] = superiorDrop;

        opened = "01";
    }

    /// <summary>
    /// Missing keys keep the defaults, and slots without an itm key stay null.
    /// </summary>
    public chestData(JsonObject data) {
        if (data.ContainsKey("type"))
            type = (chestType)System.Enum.Parse(typeof(chestType), data["type"].ToString());
        if (data.ContainsKey("time"))
            nextGenTime = long.Parse(data["time"].ToString());
        if (data.ContainsKey("x"))
            x = float.Parse(data["x"].ToString());
        if (data.ContainsKey("y"))
            y = float.Parse(data["y"].ToString());
        if (data.ContainsKey("repos"))
            reposGenTime = long.Parse(data["repos"].ToString());
        if (data.ContainsKey("opened"))
            opened = data["opened"].ToString();
        else
            opened = "01";
        if (data.ContainsKey("chests"))
            chestsOpened = data["chests"].ToString();
        else
            chestsOpened = string.Empty;
        for (int i = 0; i < dropItems.Length; i++) {
            if (data.ContainsKey("itm" + i.ToString()))
                dropItems[i] = savedDrop(data["itm" + i.ToString()].ToString());
        }
    }

    /// <summary>
    /// Only the name of a slot is saved; its count is the one the slot was drawn with (2 for a crop,
    /// 50 for the rubies, 1 for the rest).
    /// </summary>
    ItemPrice savedDrop(string pName) {
        if (pName == superiorDrop.typeName)
            return superiorDrop;
        foreach (ItemPrice item in dropItemsBad) {
            if (item.typeName == pName)
                return item;
        }
        return new ItemPrice(pName, 1);
    }

    /// <summary>
    /// An opened string of "01" or empty and an empty chests string are left out, and they load
    /// back as "01" and empty. Position is written as numbers and the other values as strings.
    /// </summary>
    public JsonObject serialize() {
        JsonObject res = new JsonObject();
        res.Add("type", type.ToString());
        res.Add("time", nextGenTime.ToString());
        res.Add("repos", reposGenTime.ToString());
        res.Add("x", x);
        res.Add("y", y);
        if (opened != string.Empty && opened != "01")
            res.Add("opened", opened);
        if (chestsOpened != string.Empty)
            res.Add("chests", chestsOpened);
        for (int i = 0; i < dropItems.Length; i++) {
            if (dropItems[i] != null)
                res.Add("itm" + i.ToString(), dropItems[i].typeName);
        }
        return res;
    }

    /// <summary>
    /// BRONZE, SILVER and GOLD map to 2, 3 and 4, and any other type maps to 1.
    /// </summary>
    public int intType {
        get {
            switch (type) {
                case chestType.BRONZE:
                    return 2;
                case chestType.SILVER:
                    return 3;
                case chestType.GOLD:
                    return 4;
                default:
                    return 1;
            }
        }
    }
}

/// <summary>
/// Inspector-editable pairing of a chest type with a percent.
/// </summary>
[System.Serializable]
public class chestPercent
{
    public chestType type;
    public int percent;
}
