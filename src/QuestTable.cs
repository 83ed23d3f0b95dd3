/*
 * Loads a tab-separated "quest" table into static lookups of coin price, experience and which
 * buildings ask for each item. A row whose first cell is "name" maps column titles to indexes, and
 * the rows after it are read through that map. ItemPrice, ItemExp and AvailItem answer queries
 * from the filled dictionaries. The dictionaries are never cleared, so Load is meant to run once.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class ItemQuestType {
    public string itemName;
    public int expReward;
    public int coinReward;
}

public class QuestTable : TableBase {
    
    public static Dictionary<string, List<ItemQuestType>> buildings = new Dictionary<string, List<ItemQuestType>>();
    public static Dictionary<string, int> prices = new Dictionary<string, int>();
    public static Dictionary<string, int> exp = new Dictionary<string, int>();

    public static void Load()
    {
        Hashtable item2order = new Hashtable();
        Table t = Tables.GetTable("quest");
        foreach (string line in t.lines)
        {
            string[] splt = line.Split('\t');
            string nam = splt[0];
            if (nam == string.Empty)
                continue;
            // A duplicate column title makes Hashtable.Add throw.
            if (nam == "name")
            {
                for (int i = 0; i < splt.Length; ++i)
                    item2order.Add(splt[i], i);
                continue;
            }
            ItemQuestType itemtype = new ItemQuestType();
            itemtype.itemName = nam;
            itemtype.expReward = GetInt(splt, item2order["experience"], 0);
            itemtype.coinReward = GetInt(splt, item2order["coin"], 0);
            // When an item name repeats, the first row's price and experience are kept.
            if (!prices.ContainsKey(nam))
                prices[nam] = itemtype.coinReward;
            if (!exp.ContainsKey(nam))
                exp[nam] = itemtype.expReward;
            // The building cell may list several names separated by ';'; empty entries are
            // skipped.
            string[] mobs = GetCell(splt, item2order["building"], string.Empty).Split(';');
            foreach (string mob in mobs)
            {
                string mobname = mob.Trim();
                if (mobname == string.Empty)
                    continue;
                if (!buildings.ContainsKey(mobname))
                    buildings[mobname] = new List<ItemQuestType>();
                // Every listed building gets the same ItemQuestType instance; a second Load would
                // append it again.
                buildings[mobname].Add(itemtype);
            }
        }
    }

    public static int ItemPrice(string pName, bool ruby = false) {
        if (prices.ContainsKey(pName)) {
            if (ruby) {
                // The ruby price is an eighth of the coin price plus one, truncated: 40 gives 6,
                // 10 gives 2.
                return (int)(prices[pName] * 0.125f + 1);
            }            
            return prices[pName];
        }       
        return 0;
    }

    public static int ItemExp(string pName) {
        // Price and experience are always added for the same names, so checking prices covers exp.
        if (prices.ContainsKey(pName)) {
            return exp[pName];
        }
        return 0;
    }

    public static List<ItemQuestType> AvailItem(string mob) {
        if (!buildings.ContainsKey(mob)) {
            return null; 
        }
        // Callers get the stored list itself, not a copy.
        return buildings[mob];
    }
}
