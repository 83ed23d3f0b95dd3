/*
 * Swaps the two shared NGUI fonts for locale fonts loaded from Resources at paths taken from a
 * FontPrefab.
 */
using UnityEngine;

public class AtlasSwitcher : MonoBehaviour
{
    public UIAtlas MainAtlas;
    public UIFont CandaraFont;
    public UIFont ArialFont;
    public static AtlasSwitcher instance;

    void Awake()
    {
        instance = this;
    }

    public void SelectAtlas(FontPrefab fp)
    {
        instance = this;

        UIFont localeCandaraFont = Resources.Load(fp.Cardinal, typeof(UIFont)) as UIFont;
        UIFont localeArialFont = Resources.Load(fp.Arial, typeof(UIFont)) as UIFont;

        // A path that fails to load, or that holds something other than a UIFont, sets a null
        // replacement.
        CandaraFont.replacement = localeCandaraFont;
        ArialFont.replacement = localeArialFont;
    }
}
