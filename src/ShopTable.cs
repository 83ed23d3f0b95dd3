/*
 * Loads the tab-separated "shop" table into ShopType rows and decides which rows the shop shows
 * and why some are locked. Load reads a header row for column positions, "page:" rows that set the
 * current page, and item rows whose condition text init parses into name-to-range limits. getTypes
 * picks one row per item name on a page by calling checkConditions against owned counts plus the
 * player level, and checkConditions also writes count and maxCount from the item's own limit. Load
 * must run before any method that reads ShopTable.types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// NEEDLEVEL is 0, so it is the default value of a fresh disableType.type.
/// </summary>
public enum disType
{
    MAXCOUNT = 1,
    NEEDLEVEL = 0,
    NEEDENTITY = 2
}

/// <summary>
/// The reason a row is locked. For NEEDLEVEL and NEEDENTITY, count is the required minimum. For
/// MAXCOUNT, count is the allowed maximum. name is set only for NEEDENTITY.
/// </summary>
public class disableType
{
    public disType type;
    public string name;
    public int count;
}

[System.Serializable]
public class ShopType
{
    public string name;
    public string page;
    public int count;
    public string price;
    public disableType disabled;


    public static int maxInt = 9999;

    /// <summary>
    /// Overwritten by checkConditions with the upper bound of the item's own count range plus one.
    /// </summary>
    public int maxCount = 1;
    private int exMaxCount = -1;

    ItemType itemType;

    public ItemType GetItemType()
    {
        if (itemType == null)
        {
            itemType = Items.GetItemType(name);
        }
        return itemType;
    }

    /// <summary>
    /// Keys are upper-case condition names, each holding x = minimum and y = maximum allowed.
    /// </summary>
    Dictionary<string, Vector2> myConditions = new Dictionary<string, Vector2>();

    /// <summary>
    /// Examples: "3" gives 3..3, "2-5" gives 2..5, "4-" gives 4..maxInt, "-5" gives 0..5, and an
    /// empty string gives 0..0. Non-numeric text makes int.Parse throw.
    /// </summary>
    public static void parceRange(string range, out int left, out int right)
    {
        left = 0;
        right = 0;
        string[] arst = range.Trim().Split('-');

        if (arst.Length > 0 && arst[0].Trim() != string.Empty)
        {
            left = int.Parse(arst[0]);
        }

        if (arst.Length > 1)
        {
            if (arst[1].Trim() == string.Empty)
                right = maxInt;
            else
                right = int.Parse(arst[1]);
        }
        else
        {
            right = left;
        }
    }

    /// <summary>
    /// Example: "level:3-;count:0-2" stores LEVEL as (3, 9999) and this item's own upper-cased name
    /// as (0, 2). A repeated key overwrites the earlier one, and an entry without exactly one colon
    /// is only logged.
    /// </summary>
    public void init(string condition)
    {
        string[] splitCond = condition.Split(';');

        for (int i = 0; i < splitCond.Length; i++)
            if (splitCond[i].Trim() != string.Empty)
            {
                string[] pair = splitCond[i].Trim().Split(':');

                if (pair.Length == 2)
                {

                    string key = pair[0].Trim().ToLower();
                    string range = pair[1].Trim().ToLower();

                    int max, min;
                    parceRange(range, out min, out max);


                    if (key == "count")
                    {
                        // The "count" key is stored under the item's own name, so checkConditions
                        // treats it as a limit on how many of this item are owned.
                        myConditions[name.ToUpper().Trim()] = new Vector2(min, max);
                    }
                    else
                    {
                        myConditions[key.ToUpper().Trim()] = new Vector2(min, max);
                    }


                }
                else
                {
                    Debug.Log("Err! One param in " + name + " [" + condition + "]");
                }


            }
    }

    /// <summary>
    /// Returns the number after the first colon of the first ";" entry, or that entry itself. For
    /// example, "a:5;b:2" gives 5 and "7" gives 7. Null or empty input gives def.
    /// </summary>
    int getFirstInt(string val, int def = 0)
    {
        if (val != null && val != string.Empty)
        {
            string[] duo = val.Trim().Split(';');

            if (duo.Length > 0)
            {
                string[] pair = duo[0].Trim().Split(':');

                if (pair.Length > 1)
                {
                    return Int32.Parse(pair[1]);
                }
                else
                {
                    return Int32.Parse(duo[0]);
                }
            }
        }
        return def;
    }

    public int priceVal
    {
        get
        {
            return getFirstInt(price,0);
        }
    }

    /// <summary>
    /// Shows "owned / max", where max is the largest maxCount among same-named rows whose minLevel
    /// is below the player level and that either have a level condition or are unlocked. For
    /// example, count 2 with another tier of maxCount 4 gives "2 / 4".
    /// </summary>
    public string countVal
    {
        get
        {
            int maxC = maxCount;
            foreach(ShopType it in ShopTable.types)
            {
                if(it.name == name)
                {
                    if(it.minLevel() < Player.instance.level)
                    {
                        if(it.minLevel() > 0 || it.disabled==null)
                        {
                            if(it.maxCount > maxC)
                            {
                                maxC = it.maxCount;
                            }
                        }
                    }
                }
            }


            
            return count.ToString()+" / "+maxC.ToString();
        }
    }

    public string localeName
    {
        get
        {
            return Language.GetValue(name);
        }
    }

    public string localeInfo
    {
        get
        {
            if (disabled!=null)
            {
                if (disabled.type == disType.MAXCOUNT)
                    return Language.GetValue("MAX_COUNT", count.ToString());
                else if (disabled.type == disType.NEEDLEVEL)
                    return Language.GetValue("REQUIRED_LEVEL", disabled.count.ToString());
                else
                    return Language.GetValue("REQUIRED_ITEMS", Language.GetValue(disabled.name));
            }

            return Language.GetValue(name + "_INFO");
        }
    }


    /// <summary>
    /// A null p treats every value as 0. The method returns on the first failing key, so later keys
    /// are not checked, and count and maxCount are updated only if the own-name key is reached
    /// first. Example: with "count:0-2" and 3 owned, maxCount becomes 3, count becomes 3, and the
    /// result is MAXCOUNT with count 2. The result is null when every condition passes.
    /// </summary>
    public disableType checkConditions(Dictionary<string, int> p)
    {
        disableType result = null;

        foreach (string it in myConditions.Keys)
        {
            int val;

            if (p != null && p.ContainsKey(it))
                val = p[it];
            else
                val = 0;

            
            if(name.ToUpper().Trim() == it)
            {
                maxCount = (int) myConditions[it].y+1;
                count = val;
            }


            if (val < myConditions[it].x || val > myConditions[it].y)
            {
                result = new disableType();


                if (it == "LEVEL")
                {
                    result.type = disType.NEEDLEVEL;
                    result.count = Mathf.RoundToInt(myConditions[it].x);
                }
                else if (name.ToUpper().Trim() == it)
                {
                    result.type = disType.MAXCOUNT;
                    result.count = Mathf.RoundToInt(myConditions[it].y);
                }
                else
                {
                    result.type = disType.NEEDENTITY;
                    result.name = it;
                    result.count = Mathf.RoundToInt(myConditions[it].x);
                }


                return result;
            }

        }

        return result;
    }

    public int minLevel()
    {
        if (myConditions.ContainsKey("LEVEL"))
        {
            return (int)myConditions["LEVEL"].x;
        }
        else
        {
            return 0;
        }

    }

    /// <summary>
    /// Computed once and cached. It returns the largest maxCount among same-named rows that is
    /// still below this row's maxCount, which is the limit of the tier beneath this one. For
    /// example, tiers of 2, 4 and 6 give 4 for the 6-row and 0 for the 2-row. Calling
    /// checkConditions(null) on those rows can reset their count to 0.
    /// </summary>
    public int ExMaxCount()
    {
        if(exMaxCount<0)
        {
            this.checkConditions(null);
            exMaxCount = 0;
            
            foreach (ShopType st in ShopTable.types)
            {
                if(st.name == name)
                {
                    st.checkConditions(null);
                    if(st.maxCount>exMaxCount && maxCount > st.maxCount)
                    {
                        exMaxCount = st.maxCount;
                    }
                }
            }
        }
        return exMaxCount;
    }
}



public class ShopTable : TableBase
{
    public static ShopType[] types;

    private static string pageTag = "page:";
    public static string startPage = string.Empty;

    /// <summary>
    /// Matches names case-insensitively and ignores rows whose level requirement is above the
    /// player level.
    /// </summary>
    public static int getMaxLines(string pName)
    {
        pName = pName.ToLower().Trim();
        int maxLines = 0;

        foreach (ShopType type in types)
        {
            if (type.minLevel() > Player.instance.level)
            {
                continue;
            }

            if (pName == type.name.ToLower().Trim())
            {
                maxLines = Mathf.Max(maxLines, type.ExMaxCount());
            }


        }


        return maxLines;
    }

    /// <summary>
    /// True when a row with this name first becomes available exactly at the current player level.
    /// </summary>
    public static bool isNewBuilding(string pName)
    {
        pName = pName.ToLower().Trim();

        foreach (ShopType type in types)
        {
            if (type.minLevel() != Player.instance.level)
            {
                continue;
            }
            string cuName = type.name.ToLower().Trim();

            if (cuName == pName)
            {
                return true;
            }
        }

        return false;
    }


    public static int getCount(Dictionary<string, int> pParams, string pName)
    {
        if (!pParams.ContainsKey(pName))
            return 0;

        return pParams[pName];
    }



    /// <summary>
    /// For rows unlocked exactly at pLevel, maps the name to the extra allowance that tier adds.
    /// For example, maxCount 4 over a lower tier of 2 gives 2, and a row with no lower tier gives
    /// 0. A later same-named row overwrites an earlier one.
    /// </summary>
    public static Dictionary<string, int> nowAvail(int pLevel)
    {
        var result = new Dictionary<string, int>();

        foreach (ShopType type in types)
        {
            if (type.minLevel() == pLevel)
            {
                if (type.ExMaxCount() == 0)
                {
                    result[type.name] = 0;
                }
                else
                {
                    result[type.name] = type.maxCount - type.ExMaxCount();
                }
            }

        }

        return result;
    }


    public static Dictionary<string, ShopType> getTypes(Dictionary<string, int> pParams, string pPage)
    {
        Dictionary<string, ShopType> result = new Dictionary<string, ShopType>();
        // Writes LEVEL into the caller's dictionary so the level conditions can be checked against
        // it.
        pParams["LEVEL"] = Player.instance.level;

        foreach (ShopType type in types)
        {
            if (type.page != pPage)
            {
                continue;
            }

            string nameKey = type.name.ToUpper().Trim();

            disableType cond = type.checkConditions(pParams);

            // The first row of a name is kept unless it is locked. Then a later row replaces it if
            // the later row is unlocked, or if it is level-locked while the kept row is locked for
            // another reason. Example: at level 3 with 2 owned, a row "level:1-;count:0-1"
            // (MAXCOUNT) gives way to "level:5-;count:0-3" (NEEDLEVEL 5).
            if (!result.ContainsKey(nameKey) || result[nameKey].disabled != null)
            {
                if (!result.ContainsKey(nameKey))
                {
                    result[nameKey] = type;
                    type.disabled = cond;
                }
                else
                    if (cond == null || (cond.type == disType.NEEDLEVEL && result[nameKey].disabled.type != disType.NEEDLEVEL))
                    {
                        result[nameKey] = type;
                        type.disabled = cond;
                    }
            }
        }


        return result;
    }


    /// <summary>
    /// Each line is split on tabs. frmt is filled only by a row whose first cell is "name", so item
    /// rows use the price and condition columns from a header seen earlier. A second header row
    /// makes Hashtable.Add throw on duplicate keys.
    /// </summary>
    public static void Load()
	{
        string curPage = string.Empty;
        ArrayList ltypes = new ArrayList();
        Table table = Tables.GetTable("shop");
        ltypes.Clear();


        Hashtable frmt = new Hashtable();


        foreach (string line in table.lines)
        {
            string[] cells = line.Split('\t');
            string name = cells[0];

            if (name == string.Empty)
            {
                continue;
            }

            if (name == "name")
            {
                for (int i = 0; i < cells.Length; i++)
                {
                    frmt.Add(cells[i], i);
                }
            }
            else
            {

                int pageIndex = name.IndexOf(pageTag);

                if (pageIndex > -1)
                {
                    pageIndex += pageTag.Length;
                    curPage = name.Substring(pageIndex, name.Length - pageIndex).Trim();
                    // Only the first page ever read becomes startPage, and a later Load keeps it.
                    if (startPage == string.Empty)
                    {
                        startPage = curPage;
                    }
                }
                else
                {
                    ShopType type = new ShopType();
                    type.name = name;
                    type.page = curPage;
                    type.price = GetCell(cells, frmt["price"]);
                    type.init(GetCell(cells, frmt["condition"]));

                    ltypes.Add(type);

                }
            }


            
        }

        // Replaces types completely with the rows from this load.
        types = new ShopType[ltypes.Count];

        for (int i = 0; i < ltypes.Count; i++)
        {
            types[i] = ltypes[i] as ShopType;
        }



    }
}
