/*
 * Callback signature that takes a target GameObject and two boolean flags.
 */
using UnityEngine;

public delegate void CameraAtPos(GameObject go, bool needShowMenu, bool pMoving);
