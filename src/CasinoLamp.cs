/*
 * Swaps between a lit and an unlit object, starting unlit. Its enabled property hides
 * Behaviour.enabled and switches the objects instead of the component.
 */
using UnityEngine;

public class CasinoLamp : MonoBehaviour 
{
	public GameObject enableLamp;
	public GameObject disableLamp;

	void Awake()
	{
		SwitchLamp(false);
	}

	public bool enabled
	{
		get { return enableLamp.activeSelf; }
		set { SwitchLamp(value); }
	}
	private void SwitchLamp(bool lit)
	{
		enableLamp.SetActive(lit);
		disableLamp.SetActive(!lit);
	}

}
