/*
 * Click icon that picks its symbol from Profile.MyFarm each time it is enabled. go reports the
 * click to the current friend, rolls each configured drop and then hides the icon.
 */
using UnityEngine;

public class clickIco : MonoBehaviour
{
   	public EntityDropItem[] drop;

    void OnEnable()
    {
        SwitchIco();
    }

    public void SwitchIco()
    {
        MovieClipBehaviour mcb = GetComponent<MovieClipBehaviour>();
        if (mcb != null)
        {
            if (Profile.MyFarm)
            {
                mcb.symbolName = "tableClickTime";
            }
            else
            {
                mcb.symbolName = "tableClick";
            }
            // Calling Awake again rebuilds the clip with the new symbol.
            mcb.Awake();
        }
    }

    public void go(EntityBase entity)
    {
        Profile.curFriend.doClick(entity);
        foreach (EntityDropItem drop in this.drop)
        {
            // Integer Range(0, 100) gives 0 to 99, so a chance of 30 succeeds on 30 of 100 values.
            if (UnityEngine.Random.Range(0, 100) < drop.chance)
            {
                // Integer Range excludes the maximum: min 1 and max 3 give 1 or 2.
                int count = UnityEngine.Random.Range(drop.minCount, drop.maxCount);
                entity.dropItem(drop.itemType, count, "friend drop");
            }
        }
        gameObject.SetActive(false);
    }
}
