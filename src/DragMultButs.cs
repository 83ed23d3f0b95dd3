/*
 * When Traning allows, this raises the container's mult by one for the plus button or lowers it by
 * one only while it is above 1.
 */
using UnityEngine;

public class DragMultButs : MonoBehaviour { 
	public StoreShopItemsContainer cont;
	public bool pm = false;
	
	void OnClick()
	{
        if (Traning.isEnabled(EnableAction.TOWNSHOP_PM, string.Empty))
        {
            if (pm)
                cont.mult += 1;
            else if (cont.mult > 1)
                cont.mult -= 1;
        }
	}
}
