/*
 * Orders menu entries by ascending minLevel with nulls first. Entries with equal levels compare as
 * 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class menuStateComparer : IComparer<menuState>
{

    public int Compare(menuState x, menuState y)
    {
        if (x == null)
        {
            if (y == null)
            {
                return 0;
            }
            return -1;
        }
        if (y == null)
            return 1;

        if (x.minLevel == y.minLevel)
            return 0;

        if (x.minLevel < y.minLevel)
            return -1;
        return 1;
    }

}

/// <summary>
/// Data holder for one menu entry.
/// </summary>
public class menuState
{
    public GameObject obj;
    public string name;
    public string icon;
    public string count;
    public PlaintState state;
    public int minLevel;
    /// <summary>
    /// Takes the state before count, which is not the order the fields are declared in.
    /// </summary>
    public menuState(GameObject pObj, string pName, string pIcon, PlaintState pState, string pCount, int pMinLevel)
    {
        obj = pObj;
        name = pName;
        icon = pIcon;
        state = pState;
        count = pCount;
        minLevel = pMinLevel;
    }

}
