/*
 * Tracks one storage building that limits how many items the player may hold, and handles
 * upgrading that limit. AfterWake registers the object as the static instance, which the static
 * canAccommodate reads when it compares capacity with PlayerItems.TotalCount plus the incoming
 * count. upGrade spends needMaterials, raises capacity by 25 and the level by one, then
 * calcMaterials sets the next cost from the new level. Start runs lounch, which loads from the
 * static Serialized string when it is set, sets the default state and costs, and attaches the
 * object to PlayerEntities. Most state-machine overrides do nothing.
 */
using UnityEngine;
using MovementEffects;

public class EntityStorage : EntityBase
{
    public int CurrentLevel = 0;
    public ItemPrice[] needMaterials;
    public int capacity = 70;
    /// <summary>
    /// Set in AfterWake, so the static canAccommodate needs a storage that has already woken.
    /// </summary>
    public static EntityStorage instance;

    #region BasicStuff

    public static string Serialized = string.Empty;
    // для переноса данных со старых сэйвов будет заполняться при старте

    public override void AfterWake()
    {
        WhoAmI = EntityTypes.STORAGE;
        instance = this;
        mapObject.canUse = false;
    }

    public override void Show()
    {
        if (texturedObject != null)
            if (!texturedObject.activeSelf)
                texturedObject.SetActive(true);
    }

    public override void Hide()
    {
        if (texturedObject != null)
            if (texturedObject.activeSelf)
                texturedObject.SetActive(false);
    }

    void Start()
    {
        lounch(false);
    }

    public int nextCapacity
    {
        // Matches the +25 that upGrade applies, so it is the capacity after the next upgrade.
        get { return capacity + 25; }
    }

    public void calcMaterials()
    {
        // The first three materials cost 2, 2 and 1, and any further ones cost 1, each plus 2 per
        // level. At level 2 that gives 6, 6 and 5, and 5 for each extra material.
        int[] nums = {2,2,1};
        for (int i = 0; i < needMaterials.Length; i++)
        {
            if(i < nums.Length)
            { needMaterials[i].count = nums[i] + CurrentLevel * 2; }
            else
            { needMaterials[i].count = 1 + CurrentLevel * 2; }
                
        }
    }

    public bool upGrade()
    {
        // Every material is checked before any is removed, so a failed upgrade takes nothing.
        // Level and capacity rise before calcMaterials runs, so the new costs are for the
        // following upgrade.
        foreach (ItemPrice i in needMaterials)
        {
            if (PlayerItems.itemCount(i.typeName) < i.count) return false;
        }

        capacity += 25;
        CurrentLevel++;

        foreach (ItemPrice i in needMaterials)
        { 
            PlayerItems.RemoveItem(i.typeName, i.count, this.gameObject, "storeUp");
        }
        calcMaterials();
        MimeniaFlurry.log("Gameplay - Storage upgrade", MimeniaFlurry.userLevel() + MimeniaFlurry.userCoins() + MimeniaFlurry.userRubies() + MimeniaFlurry.totalTime() + MimeniaFlurry.levTime());
        return true;
    }

    public bool canAccommodate(EntityDropItem[] items)
    {
        int cnt = 0;
        foreach (EntityDropItem i in items)
        {
            // Experience and coins take no room, and every other drop counts at its maxCount. For
            // example, up to 3 wood plus 5 coin counts as 3.
            if (i.itemType != "experience" && i.itemType != "coin")
                cnt += i.maxCount;;
        }
        return canAccommodate(cnt);
    }

    public static bool canAccommodate(int count)
    {
        // With capacity 70 and 68 items held, 2 more fit and 3 do not.
        return (instance.capacity >= (PlayerItems.TotalCount + count));
    }
    
    #region serialize
    /// <summary>
    /// Serializing current "Resource" state
    /// </summary>
    public override JSONObject Serialize()
    {
        // X, Z, level and capacity are always written, but terrID only when it is positive.
        serialized = new JSONObject(JSONObject.Type.OBJECT);

        serialized.AddField("X", transform.position.x);
        serialized.AddField("Z", transform.position.z);
        serialized.AddField("asset", this.gameObject.name);

        serialized.AddField("ID", ID);

        if (territory_id > 0)
            serialized.AddField("terrID", territory_id);
        serialized.AddField("level", CurrentLevel);
        serialized.AddField("capacity", capacity);

        return serialized;
    }

    #endregion LoadParams

    /// <summary>
    /// Accepts two spellings of each key, positionX/positionZ and X/Z, and territoryNumber and
    /// terrID. When both are present the later ones, X and terrID, win. A missing level or capacity
    /// keeps its current value.
    /// </summary>
    public override void LoadParameters(JSONObject data)
    {
        if (data.HasField("ID"))
            ID = data.GetField("ID").str;
        //переміщення за координатами
        if (data.HasField("positionX"))
        {
            transform.position = new Vector3(
                data.GetField("positionX").n,
                transform.position.y,
                data.GetField("positionZ").n);
        }
        if (data.HasField("X"))
        {
            transform.position = new Vector3(
                data.GetField("X").n,
                transform.position.y,
                data.GetField("Z").n);
        }
        if (data.HasField("territoryNumber"))
            territory_id = (int)data.GetField("territoryNumber").n;
        if (data.HasField("terrID"))
            territory_id = (int)data.GetField("terrID").n;
        if (data.HasField("level"))
            CurrentLevel = (int)data.GetField("level").n;
        if (data.HasField("capacity"))
            capacity = (int)data.GetField("capacity").n;

        AttachToParent();
        mapObject.normalize();

    }

    #endregion BasicStuff

    #region Common

    public override void lounch(bool forcibly = false)
    {
        // forcibly is ignored, so every call reloads or normalizes again. The default state and
        // costs are set after loading, so the costs match the restored level.
        if (Serialized != string.Empty)
        {
            LoadParameters(new JSONObject(Serialized));
        }
        else
        {
            mapObject.normalize();
        }

        currentState = GetStateByName(defaultState);
        calcMaterials();

        AttachToParent();
    }

    // inherited from FarmEntityBase
    public override PlaintState ActionState()
    {
        return PlaintState.NONE;
    }

    public override bool setJob(string pName)
    {
        return false;
    }

    // inherited from FarmEntityBase
    public override bool IsReadyForDrop(DropType dropType = DropType.FIELD)
    {
        return false;
    }

    // inherited from FarmEntityBase
    public override void harvest()
    {
    }

	// inherited from FarmEntityBase
	public override void boost()
	{	
	}
	
    public override int boostPrice()
	{	
		return 0;
	}

    // inherited from FarmEntityBase
    public override void ChangeState(string stateName) 
    {
    }

    public override void NextState()
    {
    }

    #endregion Common

    #region IRevertable

    // inherited from IRevertable
    // Flag save info for revert operation
    public override bool revert
    {
        get;
        set;
    }

    #endregion IRevertable

    #region FarmEntityBase
    public override void stop()
    {
    }

    public override void AttachToParent()
    {
        // Attaches only an object that has no parent, so an existing parent is kept.
        if (myTrans.parent == null)
            myTrans.parent = PlayerEntities.instance.gameObject.transform;
    }


    public override void ChangeViewState(AnimationSituation pSituation)
    {
    }


    #endregion FarmEntityBase

    public override void placed()
    {
        afterPlaced();
    }

    public override void OnClick()
    {
        ShowMenu();
    }

    public override void ShowMenu()
    {
        IsoCameraMove.SetTarget(transform.position);
        GUID.instance.ShowStore(true);
    }

}
