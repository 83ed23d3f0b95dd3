using UnityEngine;
/// <summary>
/// Serializable so Unity stores and shows these entries, including the platforms array, in the
/// Inspector.
/// </summary>
[System.Serializable]
public class pluginObject
{

    /// <summary>
    /// Name to target
    /// </summary>
    public string name;
    /// <summary>
    /// The game object
    /// </summary>
    public GameObject ObjectLink;
    /// <summary>
    /// some types of platforms where the target makes sense :)
    /// </summary>
    public PlatformTypes[] platforms;
}
