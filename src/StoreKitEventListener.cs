/*
 * Declares an empty component class with no fields or methods of its own.
 */
using UnityEngine;
using Prime31;

public  class StoreKitEventListener : MonoBehaviour
{
}
