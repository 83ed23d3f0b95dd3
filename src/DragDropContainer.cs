/*
 * Marker component with no members, listed in the NGUI Examples component menu.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Drag & Drop Container")]
public class DragDropContainer : MonoBehaviour {}
