/*
 * Component holding a public busy flag and an object reference, with no behaviour.
 */
using UnityEngine;

public class positioner : MonoBehaviour
{
    public bool busy = false;
    public GameObject myObject = null;

    public positioner()
    {
    }

}
