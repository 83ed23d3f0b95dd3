/*
 * Holds a group of placed entities that share one item name, up to StackSlotMax. A newly added
 * entity is parented to the pen and set to wander between the pen's positioner points. The pen's
 * own collider stays off except while a raycast picks one of its entities. A click either forwards
 * to the entity nearest the pointer or, when the pen is empty, opens a shop page. Position,
 * territory, state and slot count go through Serialize and LoadParameters.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class EntityYard : EntityBase
{

    /// <summary>
    /// Collects the wander points, including inactive ones, and disables the collider so it blocks
    /// no rays outside the picking methods.
    /// </summary>
    public override void AfterWake()
    {
        places = GetComponentsInChildren<positioner>(true);
        myCollider.enabled = false;
    }

    [System.NonSerialized]
    public positioner[] places;
    /// <summary>
    /// added keeps this list free of duplicates.
    /// </summary>
    [System.NonSerialized]
    public List<EntityBase> items = new List<EntityBase>();
    public string itemName;
    public LayerMask collisionMask;

    public Collider myCollider;

    public string ChildsShopPage = "ANIMAL";
    public float MoveSpeed = 1f;

    /// <summary>
    /// Largest distance from the ray hit to an entity that getElementAtPoint still accepts.
    /// </summary>
    public float ActivateDistance = 0.25f;

    void Start()
    {
    }

    public override void lounch(bool forcibly = false)
    {
    }

    public override void stop()
    {
        lounched = false;
        currentState = null;
        currentSituation = null;
    }

    public override void AttachToParent()
    {
        if (myTrans.parent == null)
        {
            myTrans.parent = PlayerEntities.instance.gameObject.transform;
        }
    }

    public string ParentID()
    {
        return string.Empty;
    }

    /// <summary>
    /// Calls stop first, so the pen is unlaunched with no state before loading. Both old and new
    /// key pairs are read (positionX/positionZ and X/Z, territoryNumber and terrID); when both
    /// appear, the second read wins. The Y position is kept.
    /// </summary>
    public override void LoadParameters(JSONObject data)
    {
        stop();
        if (data.HasField("ID"))
            ID = data.GetField("ID").str;
        AttachToParent();
        if (data.HasField("positionX"))
        {
            myTrans.position = new Vector3(data.GetField("positionX").n, myTrans.position.y, data.GetField("positionZ").n);
        }
        if (data.HasField("X"))
        {
            myTrans.position = new Vector3(data.GetField("X").n, myTrans.position.y, data.GetField("Z").n);
        }
        if (data.HasField("territoryNumber"))
        {
            territory_id = (int)data.GetField("territoryNumber").n;
        }
        if (data.HasField("terrID"))
        {
            territory_id = (int)data.GetField("terrID").n;
        }
        if (data.HasField("state"))
        {
            currentState = GetStateByName(data.GetField("state").str);
        }
        if (data.HasField("slots"))
            stackSlotAvail = (int)data.GetField("slots").n;
    }

    /// <summary>
    /// Returns null, so nothing is saved, when shopItem's name equals this object's name. Only the
    /// newer key names are written, and terrID only when it is positive.
    /// </summary>
    public override JSONObject Serialize()
    {
        if (shopItem != null && shopItem.name == base.name) return null;
        var data = new JSONObject(JSONObject.Type.OBJECT);
        data.AddField("X", myTrans.position.x);
        data.AddField("Z", myTrans.position.z);
        data.AddField("asset", gameObject.name);
        data.AddField("ID", ID);
        if (territory_id > 0)
            data.AddField("terrID", territory_id);
        if (currentState != null)
            data.AddField("state", currentState.name);
        data.AddField("slots", stackSlotAvail);

        return data;
    }

    public override bool revert
    {
        get;
        set;
    }

    public override bool setJob(string pName)
    {
        return false;
    }

    public override int boostPrice()
    {
        return 0;
    }
    public override void boost()
    {
        ///not used
    }
    public override void ChangeState(string stateName)
    {
        ///not used
    }
    public override PlaintState ActionState()
    {
        return PlaintState.NONE;
    }

    public override void NextState()
    {
        ///not used
    }

    public static SituationView getSituation(EntityStateType state, string pName, AnimationSituation pSit = AnimationSituation.NONE, SituationView cs = null)
    {
        return null;
    }

    public override bool IsReadyForDrop(DropType dropType = DropType.FIELD)
    {
        return false;
    }

    public override void harvest()
    {
        //not used
    }

    public override void Show()
    {
        if (texturedObject != null && !texturedObject.activeSelf)
            texturedObject.SetActive(true);
    }

    public override void Hide()
    {
        if (texturedObject != null && texturedObject.activeSelf)
            texturedObject.SetActive(false);
    }

    public override void ChangeViewState(AnimationSituation pSituation)
    {
    }

    public override void placed() { afterPlaced(); }

    /// <summary>
    /// Centers the camera on the pen. With items present, it focuses the nearest one and forwards
    /// both the menu and the click to it.
    /// </summary>
    public override void OnClick()
    {
        IsoCameraMove.SetTarget(transform.position);
        if (items.Count > 0)
        {
            EntityBase es = getNearest();
            if (es == null)
                return;

            Control.instance.ChangeCurrentTarget(es.gameObject);

            es.ShowMenu();
            es.OnClick();
        }
        else
        {
            GUID.instance.OpenShop(ChildsShopPage);
        }
    }

    public override void ShowMenu()
    {
        OnClick();
    }

    /// <summary>
    /// Turns the pen collider on for the raycasts only and picks the item closest to the hit point,
    /// trying collisionMask first and the ground mask second. Returns null if both raycasts miss, and
    /// OnClick then does nothing.
    /// </summary>
    EntityBase getNearest()
    {
        myCollider.enabled = true;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        EntityBase result = null;
        float distance = Mathf.Infinity;
        // The ground ray runs only if the collisionMask ray misses, and hit then holds the ground
        // point.
        if (Physics.Raycast(ray, out hit, 100, collisionMask) ||
            Physics.Raycast(ray, out hit, 100, Control.instance.groundMask))
        {
            foreach (EntityBase es in items)
            {
                float magnitude = Vector3.Magnitude(hit.point - es.transform.position);
                if (magnitude < distance || result == null)
                {
                    distance = magnitude;
                    result = es;
                }
            }
        }
        myCollider.enabled = false;
        return result;
    }

    /// <summary>
    /// The pen collider is on for the raycast only. A hit on a single-layer collider other than the
    /// pen is disabled, so later rays pass through it. Returns the first item in state pState within
    /// ActivateDistance of the hit.
    /// </summary>
    public override EntityBase getElementAtPoint(Vector3 pPoint, PlaintState pState)
    {
        if (!myCollider.enabled)
        {
            myCollider.enabled = true;
        }
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 100, collisionMask))
        {
            myCollider.enabled = false;
            if (hit.collider != myCollider)
            {
                // Example: an object on layer 9 gives 1 << 9 = 512, which matches only a
                // collisionMask made of layer 9 alone.
                int layerMask = 1 << hit.collider.gameObject.layer;
                if (layerMask == collisionMask.value)
                {
                    hit.collider.enabled = false;
                }
            }
            foreach (EntityBase es in items)
            {
                if (es.ActionState() == pState)
                {
                    float magnitude = Vector3.Magnitude(hit.point - es.transform.position);
                    if (magnitude < ActivateDistance)
                    {
                        return es;
                    }
                }
            }
        }
        myCollider.enabled = false;
        return null;
    }

    /// <summary>
    /// The name must match itemName, and the count must be below StackSlotMax. Example: with a
    /// maximum of 3 and 3 items, the result is false.
    /// </summary>
    public bool canAdd(string pName)
    {
        if (pName != this.itemName) return false;
        if (StackSlotMax <= items.Count) return false;
        return true;
    }

    /// <summary>
    /// Parents the entity to the pen before its setup, which is deferred to the next frame.
    /// </summary>
    public void added(EntityBase entity)
    {
        entity.transform.parent = transform;
        if (!items.Contains(entity))
            items.Add(entity);
        StartCoroutine(firstInit(entity));
    }

    IEnumerator firstInit(EntityBase entity)
    {
        //if it is first add, awake not invoked so wait for next frame
        yield return null;
        EntityAnimal animal = entity.GetComponent<EntityAnimal>();
        RandomMove mover = entity.GetComponent<RandomMove>();
        // Animals are pinned to the pen, linked to it through the pen's ID, and given a random
        // facing through revert with even odds.
        if (animal)
        {
            animal.movable = false;
            animal.parentID = GetComponent<EntityBase>().ID;
            animal.revert = Random.value > 0.5f;
        }
        // The mover gets the pen's points and MoveSpeed and is then placed at a point.
        if (mover)
        {
            mover.initPoints(places, MoveSpeed);
            mover.JumpToPoint();
        }
    }
}
