using UnityEngine;
using System.Collections;

public class GuiWindow : MonoBehaviour
{
	public bool display;
	
	public Texture2D wndIcon;
	public Rect wndRect;

	[System.NonSerialized]
	public Rect defaultWndRect;

	// because GUI.Window() needs invidunal id's
	[System.NonSerialized]
	public int wndId;
	/// <summary>
	/// The counter is static, so every window gets its own id, starting at 10000.
	/// </summary>
	public static int nextWndId = 10000;

	public bool animatedShow;

	void Start()
	{
		defaultWndRect = wndRect;
		wndId = nextWndId;
		++nextWndId;
	}
	
	public void OnResize()
	{
		wndRect = defaultWndRect;
		// The window is centred and raised 50 px. Its height and width are cut to the screen size
		// minus 80 only when they overflow, and a cut side is centred again.
		wndRect = new Rect(Screen.width / 2 - wndRect.width / 2,
		         Screen.height / 2 - wndRect.height / 2 - 50,
		         wndRect.width,
		         wndRect.height);

        //check width and height while resize
        if (wndRect.y + wndRect.height > Screen.height)
        {
            wndRect.height = Screen.height - 80;
            wndRect.y = 40;
        }

        if (wndRect.width > Screen.width)
        {
            wndRect.width = Screen.width - 80;
            wndRect.x = 40;
        }
	}

	public IEnumerator AnimatedShow(float timer = 0.1f)
	{
		animatedShow = true;

        yield return new WaitForSeconds(timer);

		OnResize();

		display = true;

		// The window slides down from twice its height above the top, at 2000 px per second, and
		// stops at its centred y without overshooting.
		float y = -wndRect.height * 2;
		float targetY = wndRect.y;

		while (y < targetY)
		{
			y += Time.deltaTime * 2000;
			if (y > targetY)
			{
				y = targetY;
			}

			wndRect = new Rect(wndRect.x, y, wndRect.width, wndRect.height);
			yield return new WaitForEndOfFrame();
		}

		animatedShow = false;
	}

    public IEnumerator AnimatedHide()
	{
        float y = wndRect.y;

        // The window slides down at 5000 px per second until it leaves the screen, and only then
        // stops being displayed.
        while (y < Screen.height)
        {
            y += Time.deltaTime * 5000;
            wndRect = new Rect(wndRect.x, y, wndRect.width, wndRect.height);
            yield return new WaitForEndOfFrame();
        }

		display = false;
	}
}
