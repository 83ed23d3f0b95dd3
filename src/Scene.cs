using UnityEngine;

/// <summary>
/// Root of the playable world: sections, town shops, mobs and the wharf's tourists live under it.
/// </summary>
public class Scene : MonoBehaviour
{
	public static Scene instance;

	void Awake()
	{
		instance = this;
	}
}
