/*
 * Stores its Transform in a static field on Awake; the last instance to wake wins.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Drag & Drop Root")]
public class DragDropRoot : MonoBehaviour
{
	static public Transform root;

	void Awake() { root = transform; }
}
