/*
 * Pairs an animation-name table with a list of animations, both stored as given.
 */
using UnityEngine;
using System.Collections;

public class FramesCache
{
    public Hashtable animNameMap;
    public ArrayList anims;

    public FramesCache(Hashtable pAnimNameMap, ArrayList pAnims)
    {
        animNameMap = pAnimNameMap;
        anims = pAnims;
    }
}
