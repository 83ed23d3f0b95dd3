/*
 * Only stores a parentObject Transform reference; it has no behavior.
 */
using UnityEngine;

public class parenter : MonoBehaviour 
{
	public Transform parentObject;

}
