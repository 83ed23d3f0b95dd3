/*
 * Each frame, copies color onto the required UIWidget, in edit mode too.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[ExecuteInEditMode]
public class AnimatedColor : MonoBehaviour
{
	UIWidget mWidget;
	
	public Color color = Color.white;
	
	void Awake ()
	{
		mWidget = GetComponent<UIWidget>();
	}
	
	void Update ()
	{
		mWidget.color = color;
	}
}
