/*
 * Places Arrow along a track from min to max according to how full storage is. progress is clamped
 * to 0..1 and mapped linearly, so with min -100, max 100 and 30 of 60 items stored, x = 0.
 */
using UnityEngine;

public class StoreProgressBar : MonoBehaviour 
{
    public GameObject Arrow = null;
    
    public float min;
    public float max;
    
    private float mProgress = 0;
    private float progressWidth;
    void Awake()
    {
        // The width is computed only once, so later changes to min or max do not move the track.
        progressWidth = max - min;
        calcProgress();
    }
    
    public void calcProgress()
    {
        progress = (float)PlayerItems.TotalCount / (float)EntityStorage.instance.capacity;
    }
    
    public float progress
    {
        get{ return mProgress;}
        set{
            mProgress = value > 1 ? 1 : value < 0 ? 0 : value;
            Arrow.transform.localPosition = new Vector3(mProgress * progressWidth + min, Arrow.transform.localPosition.y, 0);
        }
    }
}
