/*
 * Ties a scene object to TheMap's static occupancy grid: it snaps its transform to grid
 * coordinates and registers its footprint, Gaborites x by y cells, under a map id. Assigning pos
 * clears the old footprint before writing the new one, and OnDestroy clears the footprint again.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MapObject : MonoBehaviour {
    [System.NonSerialized]
    private Point _pos = Point.One * -1;
    public int mapID = -1;
    public mapObjectType type = mapObjectType.Entity;
    public Vector3 Gaborites = Vector3.one;

    [System.NonSerialized]
    public bool canUse = true;
    public Point pos {
        get { return _pos; }
        set {
            // Entity objects are always registered, while other types are registered only when the
            // terrains enable the new point.
            if (mapID > 0) unUsePlace();
            _pos = value;
            if (type == mapObjectType.Entity || TheMap.pointEnabled(pos.X, pos.Y))
                TheMap.usePlace(this);
        }
    }

    void Awake() {
        _pos = Point.One * -1;
        mapID = -1;
    }


    void Start() {
        if (canUse)
            usePlace();
    }

    public Vector3 ObjectWorldCenter {
        get { return transform.position + new Vector3(Gaborites.x / 2f * TheMap.cellW, Gaborites.z / 2f * TheMap.cellH, Gaborites.y / 2f * TheMap.cellW); }
    }
    public void Normalize(Vector3 pPoint, int addCells = 0) {
        Point p = TheMap.WorldToMap(pPoint);
        if (addCells > 0) p += Point.One * addCells;
        transform.position = TheMap.MapToWorld(p);
    }

    public void normalize() {
        usePlace();
    }

    void usePlace() {
        pos = TheMap.WorldToMap(transform.position);
        transform.position = TheMap.MapToWorld(pos);
    }

    /// <summary>
    /// Writes _pos directly, so the old footprint is not cleared and the terrain check is skipped.
    /// </summary>
    public void PlaceThereHard() {
        _pos = TheMap.WorldToMap(transform.position);
        transform.position = TheMap.MapToWorld(pos);
        TheMap.usePlace(this);
    }

    public bool CanLeaveThere {
        get {
            Point p = TheMap.WorldToMap(transform.position);
            return TheMap.free(p, this);
        }
    }
    void OnDestroy() {
        unUsePlace();
    }
    void unUsePlace() {
        TheMap.unUse(this);
    }

}
