/*
 * Makes a press-and-drag handle that slides its parent shop panel horizontally between open and
 * closed. A press on the player's own farm opens the shop and starts a drag. Release runs Drop,
 * which snaps or toggles the panel. Elsewhere, a release sends the player home.
 */
using UnityEngine;

public class DragButton : MonoBehaviour {
    private Transform mTrans;
    private Transform mParent;
    private Collider mCol;
    private bool dragEnable = false;
    private bool isDragging = false;
    public UISprite sprite;
    public static float panelWidth = 0;
    public static DragButton instance;

    void Awake()
    {
        mCol = collider;
        mTrans = transform;
        mParent = mTrans.parent;
        // The parent's starting x is the closed position and 0 is fully open.
        panelWidth = mParent.localPosition.x;
        instance = this;
    }

    public void init(string pkind)
    {
        sprite.spriteName = pkind;
        sprite.MakePixelPerfect();
    }

    public  void OnPress(bool isPressed)
    {
        if (Traning.isEnabled(EnableAction.SHOP_OPEN, string.Empty))
        {
            if (Profile.MyFarm)
            {
                dragEnable = true;
                if (!isPressed)
                {
                    Drop();
                }
                else
                {
                    Control.GUIClick = true;
                    isDragging = false;
                    // The collider stays off during movement; only the OpenPanel and ClosePanel
                    // finish callbacks turn it back on.
                    mCol.enabled = false;
                    if (!GUID.instance.shopObject.visible)
                    {
                        Control.instance.closeAllInterfaces();
                        GUID.instance.shopObject.visible = true;
                    }
                }
            }
            else
            {
                if (!isPressed)
                {
                    Profile.instance.goHome();
                }
            }
        }
    }
    public void ClosePanel()
    {
        if (Traning.isEnabled(EnableAction.SHOP_CLOSE, string.Empty))
        {
            GUID.instance.ShowButtons();
            // Duration grows with distance: panelWidth 800 from 0 gives 800 × 0.0005 + 0.1 = 0.5
            // seconds. If closing isn't allowed, the panel springs back open.
            TweenPosition.Begin(mParent.gameObject, (panelWidth - mParent.localPosition.x) * 0.0005f + 0.1f, new Vector3(panelWidth, 0f, 0f)).onFinished = delegate(UITweener tween)
            {
                GUID.instance.shopObject.visible = false;
                mCol.enabled = true;
            };
        }
        else
        {
            OpenPanel();
        }
    }

    public void OpenPanel()
    {
        GUID.instance.HideButtons();
        TweenPosition.Begin(mParent.gameObject, mParent.localPosition.x * 0.0005f + 0.1f, new Vector3(0f, 0f, 0f)).onFinished = delegate(UITweener tween)
        {
            mCol.enabled = true;
        };
    }


    void OnDrag(Vector2 delta)
    {
        // NGUI gives touches ids from 0 and the left mouse -1, so other buttons don't drag.
        if (UICamera.currentTouchID > -2)
        {
            isDragging = true;
            if (dragEnable)
            {
                delta.y = 0f;
                mParent.localPosition += (Vector3)delta * UIRoot.list[0].pixelSizeAdjustment;
                Vector3 localPosition = mParent.localPosition;
                // Hitting either end clamps the panel and stops dragging until the next press.
                if (localPosition.x < 0f)
                {
                    mParent.localPosition = new Vector3(0f, 0f, 0f);
                    dragEnable = false;
                }
                else if (mParent.localPosition.x > panelWidth)
                {
                    mParent.localPosition = new Vector3(panelWidth, 0f, 0f);
                    dragEnable = false;
                }
            }
        }
    }

    void Drop()
    {
        // A drag snaps to the nearer end. A tap toggles, opening a mostly closed panel and closing
        // a mostly open one.
        if (mParent.localPosition.x > panelWidth / 2f)
        {
            if (isDragging)
            {
                ClosePanel();
            }
            else
            {
                OpenPanel();
            }
        }
        else if (isDragging)
        {
            OpenPanel();
        }
        else
        {
            ClosePanel();
        }
    }
}
