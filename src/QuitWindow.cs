/*
 * Turns the banner window into a quit dialog with close, more and quit buttons. The static visible
 * property finds the window under GUID's object when needed, then either calls Control.Disable,
 * activates it and plays the show tween, or plays the hide tween. OnShow reports the SHOWB event
 * and marks the window shown. OnHide unmarks it, deactivates it and calls Control.Enable.
 */
using UnityEngine;

using Mimenia.SDK.BannerRouter;
using Mimenia.SDK.Networking;

public class QuitWindow : Mimenia.SDK.BannerRouter.BannerRouterWindow {

    public ButtonClick closeButton;
    public ButtonClick moreButton;
    public ButtonClick quitButton;

    public static QuitWindow instance;
    static bool _visible;

    void Awake()
    {
        closeButton.clickAction = Close;
        quitButton.clickAction = Quit;
        moreButton.clickAction = More;
    }

    void Close() {
        visible = false;
    }

    void Quit() {
        Application.Quit();
    }


    void More() {
        CBArcher.ShowMore();
    }

    /// <summary>
    /// Reads true only while the object is active and OnShow has run since the last OnHide.
    /// </summary>
    public static bool visible
    {
        get { 
            if (instance == null)
                return false;

            return instance.gameObject.activeSelf && _visible; }
        set
        {
            Debug.Log("set " + value);


            if (instance == null) {
                // Falls back to the first QuitWindow under GUID's object, inactive ones included;
                // when none is found the call does nothing.
                var windows = GUID.instance.gameObject.GetComponentsInChildren<QuitWindow>(true);
                if (windows == null || windows.Length < 1)
                    return;

                instance = windows[0];
            }

            var tween = instance.GetComponent<ShowHideTweener>();

            if (value)
            {
                Control.Disable();
                instance.gameObject.SetActive(true);
                if (tween)
                    tween.Show();
            }
            else
            {
                if (tween)
                    tween.Hide();
            }
        }
    }

    void OnShow()
    {
        BannerRouter.SetEvent(RouterEvent.SHOWB);

        _visible = true;
    }

    void OnHide()
    {

        _visible = false;
        gameObject.SetActive(false);
        Control.Enable();
    }
}
