/*
 * Shows the storage-upgrade window. init lists the needed materials as IncItem cells and shows the
 * next capacity and the current fill. Showing the window recalculates the progress bar, disables
 * Control and re-runs init; hiding it enables Control again.
 */
using UnityEngine;

public class StoreInc : MonoBehaviour {
	public IncItemsContainer IncItems;
	public UILabel upToLabel;
	public UILabel capacityLabel;
	public UILabel comment;
	public StoreProgressBar storeProgress;
	public static StoreInc instance;
	
	public UISprite flagSprite;
	
	public void init()
	{
		// instance is set here, so IncItem can refresh this window only after init has run once.
		instance = this;
		var storage = EntityStorage.instance;
		
		IncItems.numItems = storage.needMaterials.Length;
		var incItems = IncItems.getItems();
		
		upToLabel.text = Language.GetValue("STOREUPTO", storage.nextCapacity.ToString(), string.Empty);
		// Example: 40 items held with a capacity of 100 passes "40 / 100" into the STORE text.
		capacityLabel.text = Language.GetValue("STORE", (PlayerItems.TotalCount).ToString() + " / " + storage.capacity.ToString(), string.Empty);
		comment.text = Language.GetValue("NEED_MATERIALS", string.Empty, string.Empty);
		int i = 0;
		// needMaterials sized the container above, so every index has an active cell.
		foreach(var material in storage.needMaterials)
		{
			incItems[i ++].init(material.typeName, material.count);
		}
	}
	
	public bool visible
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			ShowHideTweener animater = GetComponent<ShowHideTweener>();
			if (value)
			{
				storeProgress.calcProgress();
				Control.Disable();
				gameObject.SetActive(true);
				init();
				
				if (animater)
				{
					animater.Show();
				}
			}
			else
			{
				if (animater)
				{
					animater.Hide();
				}
				else
				{
					OnHide();
				}
			}
		}
	}
    private void OnHide()
    {
        gameObject.SetActive(false);
        Control.Enable();
    }
}
