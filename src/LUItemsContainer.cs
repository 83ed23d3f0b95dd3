/*
 * Splits a requested item count across two LUContainerPart rows and exposes their active items as
 * one list, with Part1's items first.
 */
using UnityEngine;
using System.Collections.Generic;

public class LUItemsContainer : MonoBehaviour {

    public LUContainerPart Part1;
    public LUContainerPart Part2;


    private bool isOnePartShowed = false;
    private bool showOnePart {
        get { return isOnePartShowed; }
        set {
            // The guard keeps the half-cell shift from being applied twice. Part1 moves down when
            // it is the only row and back up when both rows show.
            if (value == isOnePartShowed) return;
            isOnePartShowed = value;
            if (isOnePartShowed) {
                Part1.transform.localPosition += new Vector3(0, -Part1.CellWidth / 2, 0);
            }
            else
                Part1.transform.localPosition += new Vector3(0, Part1.CellWidth / 2, 0);
        }
    }


    public int numItems {
        get { return getItems().Count; }
        set {
            if (value > 4) {
                // Above 4 items the first row takes floor(value*0.51): 5 splits 2+3, 6 splits 3+3
                // and 7 splits 3+4.
                int firstRowCount = Mathf.FloorToInt(value * .51f);
                Part1.numItems = firstRowCount;
                Part2.numItems = value - firstRowCount;
                showOnePart = false;
            }
            else {
                Part1.numItems = value;
                Part2.numItems = 0;
                showOnePart = true;
            }
        }
    }

    public List<LUItem> getItems() {
        List<LUItem> res = Part1.getItems();
        res.AddRange(Part2.getItems());
        return res;
    }

}
