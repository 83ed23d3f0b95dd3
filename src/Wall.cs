/*
 * Holds a terrain number and a nextTo index, which defaults to -1.
 */
using UnityEngine;

public class Wall : MonoBehaviour {
	public int myTerr;
	public int nextTo = -1;
}
