/*
 * Defines serializable item data and a scene-wide registry. Items keeps the inspector-set ItemType
 * array and exposes it through a static instance assigned in Awake, so GetItemType works only
 * after some Items component has woken. ItemPrice pairs an item name with a count and converts to
 * and from JSONObject.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemTypeBase
{
    [SpriteAttribute]
    public string name = "";

    public bool CanBeUsed()
    {
        return true;
    }
}

[Serializable]
public class ItemType : ItemTypeBase
{
    public ItemCategory category = ItemCategory.HIDDEN;
    public bool plantable = false;
}

[Serializable]
public class ItemPrice
{
    [Item]
    public string typeName = "";
    public int count = 0;

    /// <summary>
    /// Reads the "name" and "count" fields that serialize writes; the numeric count is truncated to
    /// int.
    /// </summary>
    public ItemPrice(JSONObject data)
    {
        typeName = data.GetField("name").str;
        count = (int)data.GetField("count").n;
    }

    public ItemPrice(string pName, int pCount)
    {
        typeName = pName;
        count = pCount;
    }

	public JSONObject serialize()
	{
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
		data.AddField("name", typeName);
		data.AddField("count", count);
		return data;
	}
}

[ExecuteInEditMode]
public class Items : MonoBehaviour
{
    [Tooltip("Список ресурсов")]
    [ContextMenuItem("Srot Names", "sortNames")]
    public ItemType[] types;

    public static Items instance { get; private set; }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Linear search returning the first type whose name matches exactly, or null when none does.
    /// </summary>
    public static ItemType GetItemType(string name)
    {
        foreach (var it in instance.types)
            if (it.name == name)
                return it;
        
        return null;
    }

    public UIAtlas atlas;
}
