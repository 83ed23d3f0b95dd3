/*
 * A map region that starts locked and is bought with items. Both cell queries return NotMy outside
 * the rectangle, which includes LB and excludes RT, and return Closed while the region is locked;
 * cellState also marks disabled areas. buy checks every price entry before removing any, then
 * unlocks the region, updates TheMap and saves the map. Serialize and loadData persist the
 * unlocked flag. Clicking opens the terrain window and moves the camera.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class closedTerrain : MonoBehaviour, iClickable {
	public int terrainNumber;
	public bool terrainEnabled;
	public ItemPrice[] price;
	public Rect[] disabledAreas = null;
	public int width;
	public int height;
	[System.NonSerialized]
	public Point LB;
	[System.NonSerialized]
	public Point RT;
	
	public MapCellState isPointUsable(int pX, int pY)
	{
        if (pX < LB.X || pX >= RT.X)
            return MapCellState.NotMy;
        if (pY < LB.Y || pY >= RT.Y)
            return MapCellState.NotMy;
		
		if(!terrainEnabled)
			return MapCellState.Closed;
		return MapCellState.Usable;
	}
	
    public MapCellState cellState(int pX, int pY)
	{
        if (pX < LB.X || pX >= RT.X)
            return MapCellState.NotMy;
        if (pY < LB.Y || pY >= RT.Y)
            return MapCellState.NotMy;
		if(!terrainEnabled)
			return MapCellState.Closed;
        if (disabledAreas != null)
            for (int i = disabledAreas.Length - 1; i >= 0; i--)
            {
                // Unlike the outer bounds, area edges are inclusive: x 2 with width 3 disables
                // columns 2 through 5.
                if (pX >= disabledAreas[i].x && pX <= disabledAreas[i].x + disabledAreas[i].width && pY >= disabledAreas[i].y && pY <= disabledAreas[i].y + disabledAreas[i].height)
                    return MapCellState.Disabled;
            }
		return MapCellState.Usable;
    }

	public JSONObject Serialize()
	{
		var res = new JSONObject(JSONObject.Type.OBJECT);
		res.AddField("terrainNumber", terrainNumber);
		res.AddField("terrainEnabled", terrainEnabled);
		return res;
	}
	
	public void loadData(JSONObject data)
	{
		if(data.HasField("terrainEnabled"))
		{
			terrainEnabled = data.GetField("terrainEnabled", null).b;
			// This keeps TheMap's enTerrs in step with the loaded flag; a missing field leaves
			// both unchanged.
			TheMap.instance.enTerrs[terrainNumber] = terrainEnabled;
		}
	}
	
	public void buy()
	{
		// A terrain that is already unlocked is not charged again.
		if(!terrainEnabled)
		{
			// All counts are checked first, so a shortfall removes nothing.
			foreach(var p in price)
				if(PlayerItems.itemCount(p.typeName) < p.count)
				{
					GUID.instance.notEnought(this);
                    return;
				}
            foreach (var p in price)
                PlayerItems.RemoveItem(p.typeName, p.count, gameObject, "OpenTerrain");
            MimeniaFlurry.log("Gameplay - Zone Unlocked " + terrainNumber.ToString(), MimeniaFlurry.userLevel() + MimeniaFlurry.userCoins() + MimeniaFlurry.userRubies() + MimeniaFlurry.totalTime() + MimeniaFlurry.levTime());
			TheMap.instance.enTerrs[terrainNumber] = true;
			
			terrainEnabled = true;
			TheMap.instance.wallCleaner();
            TheMap.instance.Serialize(true);
		}
	}
	
	/// <summary>
	/// Equivalent to returning terrainEnabled.
	/// </summary>
	public bool operationEnabled()
	{
        if (terrainEnabled)
            return true;
        return false;
	}
	
	public void OnClick()
	{
		ShowMenu();
	}
	
	public void ShowMenu()
	{
		GUID.instance.showTerrainWindow(this);
        IsoCameraMove.SetTarget(gameObject.transform.position);
	}
	
    public EntityBase getElementAtPoint(Vector3 pPoint, PlaintState pState)
    {
        return null;
    }
	
	public void AnimateClick()
	{
	}
	
	public bool canMove()
	{
		return false;
	}

	public bool canClick()
	{
        // The terrain is clickable only when Profile.MyFarm is true.
        if (Profile.MyFarm)
            return true;
        return false;
	}
}
