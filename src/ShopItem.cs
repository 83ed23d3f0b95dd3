/*
 * One entry in the shop list. Assigning type copies a ShopType's price, count, name and info text
 * into the labels, sets the icon sprite, and greys the entry out when that type has a disable
 * reason. A press marks the click as GUI input, clears the drag state and calls
 * Shop.instance.endbleDragging(true). Dragging then adds up horizontal distance. Once the drag
 * passes 200 scaled pixels to the left, or at once while Traning.Active, it adds one entity of the
 * type and calls endbleDragging(false).
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    public UISprite bg;
    public UISprite icon;
    public UISprite coin;
    public UILabel priceLabel;
    public UILabel countLabel;
    public UILabel nameLabel;
    public UILabel textLabel;
    ShopType myType;
    bool isBuyed;


    public bool avalible
    {
        get { return isAvalible;}
        set
        {
            // The setter returns when the value is unchanged, so colours and visibility are
            // rewritten only on a real change. isAvalible starts true, so an entry that starts out
            // available keeps its prefab look.
            if(isAvalible==value)
                return;
            isAvalible = value;

            if(value)
            {
                Color flatWhite = new Color(1, 1, 1, 1);
                icon.color = flatWhite;
                bg.color  = flatWhite;

                coin.gameObject.SetActive(true);
                countLabel.gameObject.SetActive(true);
                priceLabel.gameObject.SetActive(true);
            } else
            {
                // Locked look: the background is half transparent, the icon is darkened, and the
                // coin, count and price are hidden.
                bg.color  = new Color(1f, 1f, 1f, 0.5f);
                icon.color = new Color(0.65f, 0.65f, 0.65f, 1);

                coin.gameObject.SetActive(false);
                countLabel.gameObject.SetActive(false);
                priceLabel.gameObject.SetActive(false);


            }
        }
    }

	void OnPress(bool isPressed)
	{
        if(isPressed)
        {
            Control.GUIClick = true;

            isBuyed = false;
            xPos = 0;
            Shop.instance.endbleDragging(true);
        }
	}


    bool collisions
    {
        get
        {
            Collider cl = collider;
            return (cl!=null) && cl.enabled;
        }
        set
        {
            Collider cl = collider;
            if(cl!=null)
                cl.enabled = value;
        }
    }


    float xPos;
    bool isAvalible = true;
	void OnDrag(Vector2 delta)
	{
        // When the training state blocks buying this type, the drag is ignored completely, and its
        // distance is not even counted.
        if(!Traning.isEnabled(EnableAction.SHOP_BUY,myType.name))
        {
            return;
        }


        xPos += delta.x;

        if(isBuyed)
            return;


        // Example: xPos -150 with pixelSizeAdjustment 1.5 gives -225, which is past -200, so the
        // buy goes ahead. A rightward drag only buys while training is active.
        if(xPos * UIRoot.list[0].pixelSizeAdjustment < -200 || Traning.Active)
        {
            if(myType.disabled == null)
            {
                EntityBase entity;

                entity = PlayerEntities.AddEntity(this, myType.name);
                if(entity)
                {
                    entity.shopItem = myType;
                    MapObject mapObject = entity.GetComponent<MapObject>();
                    
                    if(mapObject)
                    {
                        mapObject.canUse = false;
                    }
                }
                
                
                // This is set even when AddEntity returns nothing, so one press tries to buy at
                // most once. The next press clears it.
                isBuyed = true;
                Shop.instance.endbleDragging(false);
            }
        }


	}

	public ShopType type
    {
        get { return myType; }
        set
        {
            myType = value;
            gameObject.name = myType.name;

            priceLabel.text = myType.priceVal.ToString();
            countLabel.text = myType.countVal;
            nameLabel.text = myType.localeName;
            textLabel.text = myType.localeInfo;

            if(type.disabled!=null)
            {
                avalible = false;
            } else
            {
                avalible = true;
            }


            icon.spriteName = myType.name;
            icon.MakePixelPerfect();

        }
    }


    

}
