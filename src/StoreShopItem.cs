/*
 * A sellable item row in the town shop. The item sprite follows the drag, and on release the item
 * is sold through TownShop.addToSell if the drag went more than 200 scaled pixels left; the sprite
 * then snaps back to its origin. Both handlers do nothing when the training state blocks adding
 * this sprite name.
 */
using UnityEngine;

public class StoreShopItem : MonoBehaviour 
{
    public UISprite item;
    public UILabel count;
    float xPos;
    private static float pixSize;

    bool mIsDragging;
    
    void OnDrag(Vector2 delta)
	{	
        if (Traning.isEnabled(EnableAction.TOWNSHOP_ADD, item.spriteName))
        {
            // NGUI uses -2 and lower for the right and middle mouse buttons, so only the left
            // button and touches move the item.
            if(UICamera.currentTouchID>-2)
            {

                // The first drag event only arms dragging and caches the pixel scale, and its
                // delta is dropped.
                if (!mIsDragging)
                {
                    mIsDragging = true;
                    pixSize = UIRoot.list[0].pixelSizeAdjustment;
                    xPos = 0;
                    return;
                }

                item.transform.localPosition += (Vector3)delta * pixSize;
                xPos += delta.x;

            }
        }
    }
    
    void OnPress(bool isPressed)
    {

        if (Traning.isEnabled(EnableAction.TOWNSHOP_ADD, item.spriteName))
        {

            if (isPressed)
            {
                // A new press starts with no distance, so a press without a drag never sells.
                xPos = 0;
                // mIsDragging is cleared only when more of the item is owned than is already
                // placed for sale, so that case re-arms and re-reads the scale on the next drag.
                if (PlayerItems.itemCount(item.spriteName) > TownShop.instance.inSlotCount(item.spriteName))
                {
                    mIsDragging = false;
                }

            }
            else
            {

                // Example: xPos -150 with pixelSizeAdjustment 1.5 gives -225, so the item is sold.
                if (xPos * UIRoot.list[0].pixelSizeAdjustment < -200)
                {
                    TownShop.instance.addToSell(item.spriteName);
                }
                else
                {
                    Debug.Log("NotDropped!");
                }
                item.transform.localPosition = Vector3.zero;


            }
        }
    }
}
