/*
 * Keeps the scene's entity prefab list and answers static queries over it: which items can be made
 * up to a level, what a level newly unlocks, which prefabs make an item and which prefab holds a
 * craft state. It also loads entities from JSON and keeps a list of deleted IDs. That list is
 * saved as a special "del" record and read back through the same loader. PostLoader finishes a
 * load. The prefab queries read through instance, so Awake must have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

public class Entities : MonoBehaviour
{

    #region Static Methods

    [Tooltip("Список префабов сущностей")]
    [SerializeField]
    private EntityBase[] prefabs;

    public static Entities instance { get; private set; }
    
    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Maps a name to its index in prefabs and is filled by GetEntityPrefab; names that are not
    /// found are not stored.
    /// </summary>
    static Dictionary<string, int> prefNames = new Dictionary<string, int>();
    /// <summary>
    /// userItems and lastLevel hold the last canMake result and the level it was built for.
    /// </summary>
    static private List<string> userItems = new List<string>();
    static private int lastLevel = 0;
    public static List<string> canMake(int pMaxLevel = 999)
    {
        // 999 stands for the player's level plus one: at level 4 the list covers level 5. An
        // explicit 999 therefore cannot be requested.
        if(pMaxLevel==999) pMaxLevel=Player.instance.level + 1;
        // The cached list itself is returned, so callers share one object that is cleared and
        // refilled on the next level change. An empty result is rebuilt on every call.
        if (pMaxLevel==lastLevel&&userItems.Count > 0)
            return userItems;
        userItems.Clear();
        for (int a = 0; a < instance.prefabs.Length; a++)
        {
            if ( instance.prefabs[a]==null )
            {
                Debug.LogError("NULL PREFAB " + a);
                continue;
            }
            EntityBase ed = instance.prefabs[a].GetComponent<EntityBase>();
            if (ed == null)
                continue;
            // Null prefabs are logged and skipped. Empty names and repeats are dropped, and
            // first-seen order is kept.
            string[] rcp = ed.getMyProduction(pMaxLevel);
            foreach (string it in rcp)
                if (it != string.Empty && !userItems.Contains(it))
                    userItems.Add(it);
        }
        lastLevel = pMaxLevel;
        return userItems;
    }

    public static List<string> getNewProduction(int pLevel)
    {
        List<string> lst = new List<string>();
        foreach (EntityBase eb in instance.prefabs)
        {
            // Fruit prefabs are left out of newly unlocked production.
            if (eb != null && eb.WhoAmI!=EntityTypes.FRUIT)
            {
                string[] items = eb.getNewProduction(pLevel);
                foreach (string it in items)
                    if (it != string.Empty && !lst.Contains(it))
                        lst.Add(it);
            }
        }
        return lst;
    }
    public static List<EntityBase> getWaysToMake(string itemName)
    {
        List<EntityBase> ret = new List<EntityBase>();
        foreach (EntityBase eb in instance.prefabs)
        {
            if (eb != null)
            {
                // A prefab is added once for each matching entry in its level-999 production list.
                string[] items = eb.getMyProduction(999, true);
                foreach (string it in items)
                    if (it == itemName)
                        ret.Add(eb);

            }
        }
        return ret;
    }

    /// <summary>
    /// IDs of default entities removed from the map; default loading skips them.
    /// </summary>
    public static List<string> deletedIDS = new List<string>();
    /// <summary>
    /// Stays true until a "del" record is read. While it is true, loading default entities removes
    /// the ones that cannot stay.
    /// </summary>
    static bool needCheckDels = true;
    public static JSONObject Serialize()
    {
       
        // Joins IDs with a trailing comma: IDs a and b give "a,b,". The "del" asset marks the
        // record for LoadEntity.
        string ids=string.Empty;
        foreach (string id in deletedIDS)
            ids += id+",";

        JSONObject dat = new JSONObject();
        dat.AddField("asset", "del");
        dat.AddField("ids", ids);
        return dat;
    }
    public static void unSerialize(string pData)
    {
        deletedIDS.Clear();
        string[] ids= pData.Split(',');
        // Empty pieces, such as the one after the trailing comma, are skipped.
        foreach (string id in ids)
            if(!String.IsNullOrEmpty(id))
                deletedIDS.Add(id);
    }
    public static void addDel(string pID)
    {
        if (!deletedIDS.Contains(pID))
            deletedIDS.Add(pID);
    }

    /// <summary>
    /// получить путь к работе посетителя. Если нет - вернуть нуль
    /// </summary>
    /// <param name="itemName"></param>
    /// <returns></returns>
	public static EntityStateType getCraftState( string itemName )
	{
	    // The first prefab in array order that returns a state wins.
	    foreach (EntityBase eb in instance.prefabs)
	    {
	        if (eb != null)
	        {
	            EntityStateType retState = eb.getCraftState(itemName);
	            if (retState != null)
	                return retState;
	        }
	    }
        return null;
	}

	public static EntityBase GetEntityPrefab(string prefabName)
	{
	    if (prefNames.ContainsKey(prefabName))
	        return instance.prefabs[prefNames[prefabName]];
        

        // Searches from the end, so the last prefab with a matching name wins when names repeat.
        for (int a = instance.prefabs.Length - 1; a >= 0 ; a--)
	    {
            if (instance.prefabs[a] != null && instance.prefabs[a].name == prefabName)
            {
                prefNames.Add(prefabName,a);
                return instance.prefabs[a];
            }
	    }
        
        EntityDecor ed = null;
        // Falls back to decor prefabs whose states include the name, so a state name resolves to
        // its decor prefab.
        for (int a = instance.prefabs.Length - 1; a >= 0; a--)
        {
            ed = instance.prefabs[a] as EntityDecor;
            if (ed != null)
                foreach (EntityStateType est in ed.states)
                    if (est.name == prefabName)
                    {
                        prefNames.Add(prefabName, a);
                        return instance.prefabs[a];
                    }
        }

        return null;
	}

	/// <summary>
	/// Загружаем своиство сущности из массива и возвращаем ссылку на сущность. Загрузка положения на сетке и поворота не происходит
	/// </summary>
	/// <param name="entityData"></param>
	/// <returns></returns>
    public static EntityBase LoadEntity(JSONObject entityData,bool onlyDefault=false)
	{
        // The record needs an "asset" field; ID is optional and defaults to empty.
        string asset = entityData.GetField("asset").str;
        string id = !entityData.HasField("ID")?string.Empty:entityData.GetField("ID").str;
        // A "del" record restores the deleted-ID list and turns off the later removal check
        // instead of creating an entity.
        if (asset == "del")
        {
            unSerialize(entityData.GetStringField("ids"));
            needCheckDels = false;
            return null;
        }
        if (onlyDefault && deletedIDS.Contains(id))
        {            
            return null;
        }
        EntityBase prefab = GetEntityPrefab(asset);
		if (prefab == null) 
		{ 
            Debug.LogError("prefab " + asset + " not found!");
			return null;
		}

        // Normal loads create everything except trees; default loads create trees only.
        if (!onlyDefault)
        {
            if (prefab.WhoAmI == EntityTypes.TREE)
                return null;
        }
        else
        {
            if (onlyDefault && prefab.WhoAmI != EntityTypes.TREE)
                return null;
        }

        EntityBase entity = GameObject.Instantiate(prefab) as EntityBase;

	    // Strips the clone suffix so the name matches the prefab name used for lookups.
	    entity.name = entity.name.Replace("(Clone)", string.Empty);

		entity.LoadParameters(entityData);
        if (entity.mapObject != null)
        {
            // A default tree on an enabled territory whose map object cannot stay there is
            // destroyed, and its ID is recorded so it is skipped next time. The reference is still
            // returned.
            if (needCheckDels)
            {
                if (onlyDefault)
                    if (TheMap.instance.getByNumber(entity.territory_id).terrainEnabled)
                        if (!entity.mapObject.CanLeaveThere)
                        {
                            addDel(entity.ID);
                            Entities.DestroyEntity(entity.gameObject);
                        }
            }
        }

		return entity;
	}
    /// <summary>
    /// Time since tm in hundredths of a second: one second is 10,000,000 ticks, which divided by
    /// 100,000 gives 100.
    /// </summary>
    static long delta{get{ return DateTime.Now.Ticks / (TimeSpan.TicksPerMillisecond * 10) - tm; }}
    static long tm = 0;
    public static void loadPlayerEntities(JSONObject serializedEntities)
    {
        // Resets the deletion state first, so a "del" record among these entities rebuilds it.
        needCheckDels = true;
        deletedIDS.Clear();
        foreach (JSONObject entityData in serializedEntities.list)
            if (entityData != null)
            {
                EntityBase eb= LoadEntity(entityData);
                if(eb!=null)
                {
                    if (eb.mapObject != null)
                    {
                        // Each loaded map object is normalized and has canUse cleared.
                        eb.mapObject.normalize();
                        eb.mapObject.canUse=false;
                    }
                }
            }
    }
    public static void loadGarbageEntities(JSONObject serializedEntities)
    {
        // Because of LoadEntity's filter, only trees whose IDs are not in deletedIDS are created
        // here.
        foreach (JSONObject entityData in serializedEntities.list)
            if (entityData != null)
                LoadEntity(entityData,true);
    }
    /// <summary>
    /// Загружает предметы переданные в функцию и отмечает, если игровые объекты пересекаются с этими загруженными
    /// </summary>
    /// <param name="serializedEntities">Some json data with values as gIdx/posX/posZ/. If entity not found by params, it will be created</param>
    public static System.Collections.IEnumerator UpdateEntities(JSONObject serializedEntities)
    {

        // Waits for the end of the frame before reading any record.
        yield return new WaitForEndOfFrame();

        string asset = string.Empty;
        int terr = 0;
        bool territoryEnabled =true;

        EntityBase[] enteties = null;

        /////////////////  Загружаем данные об объектах с сервера

        foreach (JSONObject entityData in serializedEntities.list)
        {
           
            asset = entityData.GetField("asset").str;

            // Territory comes from territoryNumber, else terrID, else 0. Positions come from
            // positionX or X and from positionZ or Z, else 0.
            if (entityData.HasField("territoryNumber"))
                terr = (int)entityData.GetField("territoryNumber").n;
            else if (entityData.HasField("terrID"))
                terr = (int)entityData.GetField("terrID").n;
            else
                terr = 0;
            float vx;
            if (entityData.HasField("positionX"))
                vx = entityData.GetField("positionX").n;
            else
                if (entityData.HasField("X"))
                    vx = entityData.GetField("X").n;
                else vx = 0;
            float vz;
            if (entityData.HasField("positionZ"))
                vz = entityData.GetField("positionZ").n;
            else
                if (entityData.HasField("Z"))
                    vz = entityData.GetField("Z").n;
                else vz = 0;

            ////////////////////Ищем коллизии
            EntityBase entity = null;


          

            // Territory 0 and numbers beyond enTerrs count as enabled; otherwise the enTerrs flag
            // decides, so with 5 flags territory 3 uses enTerrs[3].
            if(terr==0)
            {
                territoryEnabled=true;
            }
            else if(TheMap.instance.enTerrs.Length>terr)
            {
                territoryEnabled = TheMap.instance.enTerrs[terr];
            }
            else territoryEnabled = true;
            {

               // Nothing is created when PlayerEntities already returns a match for this asset,
               // territory and position.
               enteties =    PlayerEntities.getEnteties(asset, string.Empty, terr, vx, vz, true);
                if(enteties==null)
                {

                    // On a disabled territory the record is loaded directly.
                    if(!territoryEnabled)
                    {
                        entity = LoadEntity(entityData);
                    }
                    else
                    {
                            entity = GetEntityPrefab(asset);

                        if (entity)
                        {
                            EntityBase entBase = entity.GetComponent<EntityBase>();
                            if (entBase)
                            {
                                // On an enabled territory, trees, dead plants and animals are not
                                // recreated. Other assets are loaded only when no entity of that
                                // asset exists anywhere.
                                if (entBase.WhoAmI == EntityTypes.TREE
                                    || entBase.WhoAmI == EntityTypes.DEADPLANT
                                    || entBase.WhoAmI == EntityTypes.ANIMAL
                                    )
                                {
                                        entity = null;
                                    }
                                else
                                {
                                    enteties = PlayerEntities.getEnteties(asset, string.Empty, -1, 0, 0, false);
                                    if (enteties == null)
                                    {//Если такого объекта нет в игре - создаем
                                            entity = LoadEntity(entityData);
                                    }
                                    else
                                        entity = null;
                                }
                            }
                        }
                    }
                       
                }
            }
           
        }

    }

   public static void PostLoader(Friend pFriend)
    {

        // Attaches every entity to its parent; renestPets is cleared even when there are no
        // entities.
        EntityBase[] enteties = PlayerEntities.getEnteties(string.Empty, string.Empty, -1, 0, 0, false);
        if (enteties != null)
        foreach (EntityBase ent in enteties)
            ent.AttachToParent();
            PlayerEntities.instance.renestPets=false;
        
        Game.Show = true;
        // With a friend, that friend's chests are placed; otherwise the chests are cleared.
        if (pFriend != null) Chestprocessor.instance.PlaceNewChests(pFriend);
        else Chestprocessor.instance.clearChests();
        HiddenObjectProcessor.instance.reGenerate(true);
        SpecialOffer.loaded();
        ClickerQuest.DestroyClickers();
    }

    /// <summary>
    /// Does nothing for null. DestroyImmediate removes the object at once rather than at the end of
    /// the frame.
    /// </summary>
    public static void DestroyEntity(GameObject destroyEntity)
    {
        if (destroyEntity != null)
		{
			MapObject mapObject = destroyEntity.GetComponent<MapObject>();
			DestroyImmediate(destroyEntity);	
		}
    }
    public static void disableAllClickers()
    {
        // Includes inactive children, then deactivates every clickIco object under PlayerEntities.
        clickIco[] componens=PlayerEntities.instance.gameObject.GetComponentsInChildren<clickIco>(true);
        foreach (clickIco comp in componens)
            comp.gameObject.SetActive(false);
    }
    #endregion Static Methods

}
