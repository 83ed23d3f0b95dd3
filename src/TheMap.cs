/*
 * Owns a static occupancy grid in which each cell holds 0 or the id of the MapObject covering it,
 * plus a table from id to object, and converts between world positions and grid cells of cellW by
 * cellH. Free-space queries combine that grid with the state each closedTerrain reports for a
 * cell, and a spiral search uses them to find placements. It also rebuilds the fence walls and the
 * sale tab from the enabled terrains, and serializes or loads terrain data. The grid, table and id
 * counter are static and sized from instance, so instance must be set before clear runs.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class TheMap : MonoBehaviour {

    /// <summary>
    /// Enabled flag per terrain index, read by territory number; the initializer enables only
    /// terrain 0.
    /// </summary>
    public bool[] enTerrs = new bool[9] { true, false, false, false, false, false, false, false, false };
    public bool[] isForSale = new bool[9] ;

    [System.NonSerialized]
    public GameObject fence = null;
    public static GameObject actualTab = null;
    public closedTerrain[] terrains;
    public static int[] terrLevels = new int[] { 0, 4, 8, 12, 18, 23, 29, 36, 43 };

    public static TheMap instance;

    /// <summary>
    /// Cached JSON text that Serialize returns until a rebuild is requested.
    /// </summary>
    public static string SerializedObjects = string.Empty;

    /// <summary>
    /// World units per grid cell along x (cellW) and along z (cellH).
    /// </summary>
    public static float cellW = 0.25f;
    public static float cellH = 0.25f;
    public int width;
    public int height;
    private static Dictionary<int, MapObject> objects = new Dictionary<int, MapObject>();
    private static int[,] _map;
    private static int last_id = 1;
    /// <summary>
    /// The getter pre-increments, so after clear the first id handed out is 2. Ids stay above 0,
    /// which keeps 0 free as the empty-cell marker.
    /// </summary>
    private static int nextID {
        get { return ++last_id; }
    }
    void SetUpTerrains() {
        foreach (closedTerrain c in terrains) {
            // LB is the terrain's lower-left grid cell, taken from its world position; RT adds the
            // terrain's width and height to it.
            c.LB = WorldToMap(c.transform.position);
            c.RT = new Point(c.LB.X + c.width, c.LB.Y + c.height);
        }
    }

    // Use this for initialization
    void Awake () {
        // instance must be set first, because WorldToMap and clear read its transform and size.
        instance = this;
        SetUpTerrains ();
        clear();
	}
    public static void clear() {
        // Every id handed out since the last clear is visited, up to last_id.
        for(int i = 0; i <= last_id; i++ ) {
            if (objects.ContainsKey(i) && objects[i] != null) {
                // Unregistered objects get a fresh id the next time usePlace sees them.
                objects[i].mapID = -1;
            }
        }
        objects.Clear();
        // The grid is allocated once, from the width and height at the first clear, and is zeroed
        // in place after that.
        if (_map == null)
            _map = new int[instance.width, instance.height];
        else
            System.Array.Clear(_map, 0, instance.width * instance.height);
        last_id = 1;
    }
	
    public static void usePlace(MapObject pObject) {
        // An object without an id is given one and added to the table; a registered object keeps
        // its id and only rewrites its cells.
        if (pObject.mapID <= 0) {
            pObject.mapID = nextID;
            objects.Add(pObject.mapID, pObject);
        }
        // Footprint sizes are truncated to int: Gaborites (2, 3) at pos (5, 5) fills x 5..6 and y
        // 5..7. Cells outside the grid are skipped.
        for (int i = 0; i < (int)pObject.Gaborites.x; i++) {
            for (int j = 0; j < (int)pObject.Gaborites.y; j++) {
                if (inArea(i + pObject.pos.X, j + pObject.pos.Y))
                    _map[i + pObject.pos.X, j + pObject.pos.Y] = pObject.mapID;
            }
        }
    }

    static bool inArea(int pX, int pY) {
        if (pX >= instance.width || pX < 0) return false;
        if (pY >= instance.height || pY < 0) return false;
        return true;
    }

    public static void unUse( MapObject pObject ) {
        // Cells are set to 0 without checking which id they held, and the object stays in the
        // table; Remove also drops the table entry.
        if( pObject.mapID > -1)
            for (int i = 0; i < (int)pObject.Gaborites.x; i++) {
                for (int j = 0; j < (int)pObject.Gaborites.y; j++) {
                    if (inArea(i + pObject.pos.X, j + pObject.pos.Y))
                        _map[i + pObject.pos.X, j + pObject.pos.Y] = 0;
                }
        }
    }

    public static void Remove(MapObject pObject) {
        if (pObject.mapID > -1) {
            unUse(pObject);
            objects.Remove(pObject.mapID);
            pObject.mapID = -1;
        }
    }

    static bool cellIsFree(int pX, int pY, int pID = 0) {
        if (pX >= instance.width || pX < 0) return false;
        if (pY >= instance.height || pY < 0) return false;
        // An occupied cell counts as free only for the object that occupies it, so with the
        // default pID of 0 any occupied cell is blocked.
        if (_map[pX, pY] == 0) {
            MapCellState state = MapCellState.NotMy;
            // For an empty cell, the first terrain that reports a deciding state wins: Disabled or
            // Closed blocks, Usable allows, and NotMy passes to the next terrain. If no terrain
            // decides, the cell is blocked.
            foreach (closedTerrain c in instance.terrains) {
                state = c.cellState(pX,pY);
                if (state == MapCellState.Disabled ||
                    state == MapCellState.Closed)
                    return false;
                if (state == MapCellState.Usable)
                    return true;
            }
        }
        else return _map[pX, pY] == pID;
        
        return false;
    }

    public static bool pointEnabled(int pX, int pY) {
        MapCellState state = MapCellState.NotMy;
        // Uses the same first-deciding-terrain rule as cellIsFree, but with isPointUsable, and it
        // ignores the occupancy grid and the grid bounds.
        foreach (closedTerrain c in instance.terrains) {
            state = c.isPointUsable(pX, pY);
            if (state == MapCellState.Disabled ||
                state == MapCellState.Closed)
                return false;
            if (state == MapCellState.Usable)
                return true;
        }

        return false;
    }

    public static bool free(Point XY, MapObject pObject) {
        // The bounds compare against the raw float sizes, so a width of 2.5 checks three columns.
        // Passing the object's own id lets it fit over the cells it already holds.
        for (int i = 0; i < pObject.Gaborites.x; i++) {
            for (int  j = 0; j < pObject.Gaborites.y; j++ ) {
                if (!cellIsFree(XY.X + i, XY.Y + j, pObject.mapID)) return false;
            }
        }
        return true;
    }
    public static bool free(Point XY, int pWidth, int pHeight, bool pConsiderHeight = false) {
        for (int i = 0; i < pWidth; i++) {
            for (int j = 0; j < pHeight; j++) {
                if (!cellIsFree(XY.X + i, XY.Y + j,0)) return false;
            }
        }
        // With pConsiderHeight, the cells XY - Point.One * i for i = 1..3 are also checked. An
        // object there blocks when half its Gaborites.z exceeds i, e.g. a z of 5 at i = 2 gives
        // 2.5 > 2.
        if (pConsiderHeight) {
            for (int i = 1; i < 4; i++) {
                MapObject mo = getObjectAtCell(XY - Point.One * i);
                if (mo != null && mo.Gaborites.z / 2f > i) 
                    return false;
            }
        }
        return true;
    }
    /*
     * http://stackoverflow.com/a/398302
     * */public static Vector3 FindFreePlace( Vector3 pPos, int pWidth, int pHeight, bool pConsiderHeight = false ) {
        // Walks a spiral outward from the cell under pPos, moving two cells per step. Each pass
        // swaps dx and dy and negates dx when it is non-zero, which turns the direction a quarter,
        // and the leg length i grows every second pass, giving legs of 1, 1, 2, 2, 3 and so on.
        Point p = WorldToMap(pPos);
        int dx = 0;
        int dy = -1;
        int t;
        // The smaller grid side caps the leg length. If no free place is found, the original pPos
        // is returned unchanged.
        int n = instance.height >= instance.width ? instance.width : instance.height;
        for (int i = 0; i < n;) {
            t = dy;
            dy = dx;
            dx = t;
            if (dx != 0) {
                dx = -dx;
                ++i;
            }
            // Each step tests the current cell before moving, so the start cell is the first one
            // tested.
            for (int x = -1;++x < i;) {
                if (free(p, pWidth, pHeight, pConsiderHeight)) {
                    return MapToWorld(p);
                }
                p.X += dx + dx;
                p.Y += dy + dy;
            }
        }
        return pPos;
    }

    public static Vector3 FindRandomFreePlace(int pWidth, int pHeight) {
        Rect area = instance.availRect;
        // availRect keeps the right and top coordinates in its width and height fields, so this is
        // the midpoint. With x running from 0 to 40, the centre is 20 and the final X falls in
        // 0..39, because the int Random.Range excludes its max.
        int x = (int)((area.width - area.x) / 2f + area.x);
        int y = (int)((area.height - area.y) / 2f + area.y);
        Point p = new Point(x, y);
        x -= (int)area.x;
        y -= (int)area.y;
        p.X += Random.Range(-x, x);
        p.Y += Random.Range(-y, y);
        return FindFreePlace(MapToWorld(p), pWidth, pHeight, true);
    }

    public UnityEngine.Rect availRect {
        get {
            // Bounding box of the enabled terrains in grid cells, with RT stored in the width and
            // height fields rather than sizes. If no terrain is enabled, the initial extreme
            // values are returned.
            Rect result = new Rect(int.MaxValue, int.MaxValue, int.MinValue, int.MinValue);
            foreach (closedTerrain trr in terrains) {
                if (trr.terrainEnabled) {
                    if (trr.LB.X < result.x) result.x = trr.LB.X;
                    if (trr.LB.Y < result.y) result.y = trr.LB.Y;
                    if (trr.RT.X > result.width) result.width = trr.RT.X;
                    if (trr.RT.Y > result.height) result.height = trr.RT.Y;
                }
            }
            return result;
        } 
    }
    /// <summary>
    /// вместо fence.SetActive( terrains...enabled ) - конвертирует территории в пригодные  
    /// для продажи. !Может испортить Fence!
    /// </summary>
    public void wallCleaner() {
        if (fence != null) {
            Destroy(fence);
        }
        // Each call replaces any previous fence with a fresh copy of the prefab and drops the
        // "(Clone)" suffix from its name.
        fence = (GameObject)Instantiate(Game.instance.fencePrefab);
        fence.name = fence.name.Replace("(Clone)", string.Empty);
        fence.transform.parent = this.gameObject.transform;
        GameObject[] tabs = fence.GetComponent<SaleTabs>().Tabs;
        foreach (Wall w in fence.GetComponentsInChildren<Wall>()) {
            // && binds tighter than ||, so a wall stays if its terrain is enabled and it has no
            // neighbour, or if its terrain is disabled and the neighbour is enabled. Each kept
            // wall marks its terrain for sale when that terrain is disabled.
            if (enTerrs[w.myTerr] && w.nextTo < 0 || (w.nextTo >= 0 && !enTerrs[w.myTerr] && enTerrs[w.nextTo])) {
                w.gameObject.SetActive(true);
                isForSale[w.myTerr] = !enTerrs[w.myTerr];
            }
            else
                Destroy(w.gameObject);
        }
        bool hasTabs = false;
        // Tab i belongs to terrain i+1, and only the first tab whose terrain is disabled survives
        // as actualTab. With terrains 0 and 1 enabled, tab 0 is destroyed, tab 1 is kept and every
        // later tab is destroyed. If all tabs go, actualTab keeps its previous value.
        for (int i = 0; i< tabs.Length; i++) {
            if (hasTabs || instance.enTerrs[i+1]) {
                if(tabs[i] != null)
                Destroy(tabs[i]);
            }
            else {
                hasTabs = true;
                actualTab = tabs[i];
            }
        }
        disableColliders();
    }



    public bool checkElders( int num) {
        // True when terrains 0 to num-1 are all enabled; a num of 0 gives true.
        for (int i =0; i< num; i++) {
            if (!enTerrs[i]) return false;
        }
        return true;
    }



    public string Serialize(bool reBuild = false) {
        // The JSON array is built only when there is no cache or reBuild is set, and terrains that
        // return null are left out.
        if (SerializedObjects == string.Empty || reBuild) {
            SerializedObjects = string.Empty;
            JSONObject mapData = new JSONObject(JSONObject.Type.ARRAY);
            foreach (closedTerrain ctrr  in terrains) {
                JSONObject trrJson = ctrr.Serialize();
                if (trrJson != null)
                    mapData.Add(trrJson);
            }
            SerializedObjects = mapData.print();
        }
        return SerializedObjects;
    }

    public void doLoadData(JSONObject data) {
        // Each entry is matched to the first terrain with the same terrainNumber, and entries with
        // no match are ignored. The fence is rebuilt once all entries are loaded.
        foreach (JSONObject trrJson in data.list) {
            int nr = (int)trrJson.GetField("terrainNumber").n;
            foreach (closedTerrain ctrr in terrains) {
                if (ctrr.terrainNumber == nr) {
                    ctrr.loadData(trrJson);
                    break;
                }
            }
        }
        wallCleaner();
    }

    public closedTerrain getByNumber(int pNr) {
        // Searches the child closedTerrain components rather than the terrains array, and returns
        // null when no number matches.
        closedTerrain[] ctrrs = GetComponentsInChildren<closedTerrain>();
        foreach (closedTerrain ctrr in ctrrs) {
            if (ctrr.terrainNumber == pNr) return ctrr;
        }
        return null;
    }

    public void disableColliders() {
        Debug.Log("dis terrains");
        EntityBase[] ents = Player.instance.gameObject.GetComponentsInChildren<EntityBase>();
        foreach (EntityBase e in ents) {
            // Re-snaps and re-registers the map objects of the player's entities whose territory
            // is enabled.
            if (enTerrs[e.territory_id] && e.mapObject != null) {
                e.mapObject.normalize();
            }
        }
    }

    public static UnityEngine.GameObject GetObjectAtPoint(UnityEngine.Vector3 pPoint, string seekObj = "")
    {
        if (instance != null)
        {
            float dist = float.MaxValue;
            MapObject found = null;

            Point p = WorldToMap(pPoint);
	        // Scans eight cells, from p + (-6) to p + 1. Cells other than p count only if their
	        // object is taller than 1, and a non-empty seekObj also filters by name.
	        for (int i = -6; i < 2; i++) {
                Vector3 mapPoint = MapToWorld(p + i);
                MapObject mO = getObjectAtCell(p + i);
                if (mO != null) {
                    if (mO.Gaborites.z > 1 || i == 0) {
                        if (string.IsNullOrEmpty(seekObj) || seekObj == mO.name) {
                            // The comparison point is the cell's world point raised by -i*cellH/2
                            // when i <= -1 (0.375 at i = -3), and by cellH/2 when i >= 0.
                            float tempDist = Vector3.Magnitude(mO.ObjectWorldCenter - (mapPoint - Vector3.up * (i <= -1 ? i : -1) * TheMap.cellH / 2f));
                            if (tempDist < dist) {
                                dist = tempDist;
                                found = mO;
                            }
                        }
                    }
                }
            }
            // The nearest candidate wins if it lies within 0.36 world units or is named seekObj.
            // Otherwise the result is the object in cell p, then a terrain that is Closed at p,
            // then null.
            if (dist < 0.36f || (found == null ? " " : found.name) == seekObj)
                return found.gameObject;
            else {
                found = getObjectAtCell(p);
                if (found != null)
                    return found.gameObject;
                else
                foreach (closedTerrain c in TheMap.instance.terrains)
                    if (c.cellState(p.X, p.Y) == MapCellState.Closed)
                        return c.gameObject;
            }
        }
        return null;
    }

    public static MapObject getObjectAtCell(Point pCell) {
        if (instance != null) {
            if (pCell.X >= instance.width || pCell.X < 0)
                return null;
            if (pCell.Y >= instance.height || pCell.Y < 0)
                return null;
            int res = _map[pCell.X, pCell.Y];
            // Ids start at 2, so an empty cell's 0 is never in the table and gives null.
            if (res >= 0 && objects.ContainsKey(res))
                return objects[res];
        }
        return null;
    }

    public static Point WorldToMap(Vector3 pPos) {
        // Offsets from the map's transform and rounds to the nearest cell: with the map at the
        // origin, x 1.1 and z 0.9 give (4, 4).
        return new Point(Mathf.RoundToInt((pPos.x - instance.transform.position.x) / cellW), Mathf.RoundToInt((pPos.z - instance.transform.position.z) / cellH));
    }
    public static Vector3 MapToWorld(Point pPos) {
        Vector3 compensTerr = instance.transform.position;
        // Inverse of WorldToMap, with y fixed at 0; a round trip snaps a position to its nearest
        // cell.
        return new Vector3(compensTerr.x + pPos.X * cellW, 0f, instance.transform.position.z + pPos.Y * cellH);
    }
}
