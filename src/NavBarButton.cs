/*
 * While enabled, a press advances SeedMenu one page and sets Control.GUIClick to true.
 */
using UnityEngine;

public class NavBarButton : MonoBehaviour
{
    public SeedMenuContainer SeedMenu;

    void Start()
    {
    }

    void Update()
    {
    }

    void OnPress(bool isPressed)
    {
        if(enabled)
        {
            if (isPressed)
            {
                SeedMenu.NextPage();
                Control.GUIClick = true;
            }
        }
    }
}
