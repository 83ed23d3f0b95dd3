/*
 * Holds an array of Slot references that can be assigned in the inspector.
 */
using UnityEngine;

public class SlotContainer : MonoBehaviour
{
    public Slot[] SlotItems;
}
