/*
 * Holds an array of tab objects assigned in the inspector and has no behaviour.
 */
using UnityEngine;

public class SaleTabs : MonoBehaviour {
	public GameObject[] Tabs;
}
