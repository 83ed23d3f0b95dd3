/*
 * Keeps a static handle to the anchor and turns its direct children, all but one, on or off
 * together with their colliders.
 */
using UnityEngine;

public class ControlAnchor : MonoBehaviour {


	static public ControlAnchor instance;

	static public bool isElementsVisible = false;

	void Awake()
	{
		instance = this;
		isElementsVisible = true;
	}

	/// <summary>
	/// isElementsVisible records the request even without an instance. Only direct children are
	/// changed: enabling affects those whose collider is disabled, disabling affects active ones
	/// that have a collider.
	/// </summary>
	static public void EnableButThis(GameObject me, bool enable)
	{
		isElementsVisible = enable;
		if(instance !=null)
		{
			Transform[] tr = instance.gameObject.GetComponentsInChildren<Transform>(true);
			foreach(Transform i in tr)
			{
				if(i.parent == instance.gameObject.transform)
				{
					if(i.gameObject != me)
					{
						if(enable)
						{
							if(i.collider != null && !i.collider.enabled)
							{
								i.collider.enabled = true;
								i.gameObject.SetActive(true);
							}
						}
						else
						{
							if(i.gameObject.activeSelf && i.collider != null)
							{
								i.collider.enabled = false;
								i.gameObject.SetActive(false);
							}
						}
					}
				}
			}
		}
	}
}
