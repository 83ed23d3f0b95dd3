/*
 * Drives a bar of arrow sprites that light up in turn as progress rises, along with a rotate
 * button that is hidden with the bar; Awake hides both and sets the static instance.
 */
using UnityEngine;

public class DragRotateBar : MonoBehaviour {
    public static DragRotateBar instance;
    public UISprite[] Arrows;
    public GameObject RotateButton;
    private int maxIndex;
    private bool mEnabled = true;
    
    public bool isEnabled
    {
        get { return mEnabled; }
    }

    void Awake()
    {
        instance = this;
        maxIndex = Arrows.Length;
        Enabled(false);
    }

    public float progress
    {
        set
        {
            // Maps progress to an arrow index: with 4 arrows, 0.6 gives 2, and 1.0 gives 4, which
            // is clamped to 3. This setter only lights arrows and never turns them off.
            int at = (int)(value * maxIndex);
            if (at >= maxIndex)
                at = maxIndex - 1;
            if (!Arrows[at].enabled)
            {
                Arrows[at].enabled = true;
            }
        }
    }

    public void Enabled(bool enable)
    {
        // mEnabled starts true so that the Enabled(false) call in Awake takes effect.
        if (enable != this.mEnabled)
        {
            this.mEnabled = enable;

            if (this.mEnabled)
            {
                base.gameObject.SetActive(true);
            }
            else
            {
                HideArrows();
                RotateButton.SetActive(false);
                base.gameObject.SetActive(false);

            }
        }
    }

    public void HideArrows()
    {
        foreach(UISprite sprite in Arrows)
            sprite.enabled = false;
    }

    public void SetCoord(Vector3 pos)
    {
        float adjustment = UIRoot.list[0].pixelSizeAdjustment;

        float newX = pos.x * adjustment;
        // Subtracting Screen.height makes y relative to the screen's top edge.
        float newY = (pos.y - Screen.height) * adjustment;
        transform.localPosition = new Vector3(newX, newY, 0);
    }
}

public class stackClass
{
    public string name;
    public UnityEngine.GameObject obj;
    public int count;
}
