/*
 * Spawns named effect prefabs through a static instance set in Awake. Spawn finds a prefab by
 * name, places a copy and destroys it after autoDestruct seconds, or after 5 seconds when
 * autoDestruct is zero or negative.
 */
using UnityEngine;

public class Effects : MonoBehaviour 
{
	public GameObject[] prefabs;
	public static Effects instance;
	
	void Awake()
	{
		instance = this;

	}
	
	private static GameObject GetEffectPrefab(string name)
	{
		foreach (GameObject ob in instance.prefabs)
			if (ob.name == name)
				return ob;
		return null;
	}
	
	public static GameObject Spawn(string name, Vector3 position, float autoDestruct = 0)
	{
		GameObject _effectInstance = (GameObject)GameObject.Instantiate(GetEffectPrefab(name));
		_effectInstance.transform.position = position;

		GameObject.Destroy(_effectInstance, (autoDestruct > 0) ? autoDestruct : 5); 

        return _effectInstance;
	}


}
