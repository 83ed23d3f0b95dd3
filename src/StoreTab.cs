using UnityEngine;

/// <summary>
/// A storage category tab. Pressing it rebuilds the list for that category.
/// </summary>
public class StoreTab : MonoBehaviour
{
    /// <summary>
    /// Page name that this tab button will show.
    /// </summary>
    public ItemCategory pageName;

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            Store.instance.changePage(pageName);
        }
    }
}
