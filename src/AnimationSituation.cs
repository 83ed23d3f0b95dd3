/*
 * Byte-backed animation situations, from NONE at 0 to SPECIAL at 16.
 */
using UnityEngine;

public enum AnimationSituation : byte
{
    NONE,
    DEFAULT,
    RANDOMMOVE,
    MOVERIGHT,
    MOVELEFT,
    MOVEFORW,
    MOVEBACK,
    HUNGRY,
    EAT,
    STAY,
    READY,
    CLICK,
    HARVEST,
    SPEEDUP,
    DESTROY,
    COME,
    SPECIAL,
}
