/*
 * Checks window and HUD behavior that depends on timing across frames: a menu opened while the
 * shop slides out, a quest window toggled during its hide, a message box with a link, a HUD
 * destroyed while player events still fire, and a preloader shown again during its fade. Most
 * tests start a HostCommands host, change UI objects directly between "wait" commands, and close
 * the host in finally. The last test needs no host: it calls EngineLoop.Reset and steps
 * EngineLoop.Frame itself.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class WindowTests
{
	// A farm past the tutorials (level 10), with nothing placed at random where a tap goes.
	static string Farm ()
	{
		string data = HostRun.NewDataFolder ();
		File.WriteAllText (Path.Combine (data, "user_profile.txt"), "{\"experience\":450,\"level\":10,\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		File.WriteAllText (Path.Combine (data, "user_items.txt"), "[{\"type\":\"coin\",\"count\":1000}]");
		HostRun.NothingAtRandom (data);
		return data;
	}

	[Fact]
	public void AMenuOpenedWhileTheShopSlidesOutIsClosedByATapOnTheFarm ()
	{
		string output = HostRun.Run (Farm (), "click ShopButton", "wait 1", "tap garden_bed", "wait 1", "screen",
			"tap 100 600", "wait 1", "screen");
		// Everything after the last "HUD:" is the screen after the tap at 100 600. The SeedMenu
		// must appear before it and not in it.
		int last = output.LastIndexOf ("HUD:");
		Assert.Contains ("window SeedMenu", output.Substring (0, last));
		Assert.DoesNotContain ("window SeedMenu", output.Substring (last));
	}

	[Fact]
	public void AQuestWindowShownDuringAHideStaysOpenOnAnOpaqueBackground ()
	{
		HostCommands host = HostRun.Start (Farm ());
		try
		{
			// The waits of 0.3 s and 0.1 s fall inside a hide, so each later show lands partway
			// through the fade.
			QuestWindow quest = GUID.instance.questWindow;
			quest.visible = true;
			host.Run ("wait 1");
			quest.visible = false;
			host.Run ("wait 0.3");
			quest.visible = true;
			host.Run ("wait 1");
			// After a show that interrupts a hide, the background must be fully opaque.
			Assert.Equal (1f, GUID.instance.BgFill.color.a);
			quest.visible = false;
			host.Run ("wait 0.1");
			// A second hide in a row, followed by a show, must still leave the window open.
			quest.visible = false;
			host.Run ("wait 0.1");
			quest.visible = true;
			host.Run ("wait 1");
			Assert.Contains ("window QuestWindow", host.Run ("screen"));
			quest.visible = false;
			host.Run ("wait 0.1");
			// QuitWindow is shown through a static property, right after the quest window is
			// hidden, and must also keep an opaque background.
			QuitWindow.visible = true;
			host.Run ("wait 1");
			Assert.Contains ("window QuitWindow", host.Run ("screen"));
			Assert.Equal (1f, GUID.instance.BgFill.color.a);
		}
		finally
		{
			host.Close ();
		}
	}

	[Fact]
	public void TheMessageBoxForgetsALinkAndADestroyedHudLetsGoOfThePlayersEvents ()
	{
		string data = HostRun.NewDataFolder ();
		File.WriteAllText (Path.Combine (data, "user_profile.txt"), "{\"experience\":60,\"tutstep\":0,\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		// Both terrains are saved as enabled, at 60 experience with tutstep 0.
		File.WriteAllText (Path.Combine (data, "user_terrains.txt"), "[{\"terrainNumber\":0,\"terrainEnabled\":true},{\"terrainNumber\":1,\"terrainEnabled\":true}]");
		HostRun.NothingAtRandom (data);
		HostCommands host = HostRun.Start (data);
		try
		{
			// A message with a link, closed; then the next land's level notice, closed by its button.
			GUID.instance.message ("News", "More news", "Read", "https://example.com/news");
			host.Run ("wait 1");
			// After the linked message is closed with CloseButton, the next land's notice is
			// closed with OK. Neither may request a quit.
			host.Run ("click MessageBox/CloseButton");
			host.Run ("wait 1");
			host.Run ("tap SaleTab2");
			host.Run ("wait 1");
			host.Run ("click MessageBox/OkButton");
			host.Run ("wait 1");
			Assert.False (EngineLoop.QuitRequested);
			Assert.DoesNotContain ("window MessageBox", host.Run ("screen"));

			// The labels are kept before the HUD is destroyed so they can be checked after it is
			// gone.
			UILabel level = ExpBar.instance.levelLabel;
			UILabel coins = GUID.instance.GetComponentInChildren<GUIMoneyRuby> ().moneyLabel;
			Object.Destroy (GUID.instance.transform.Find ("HUD").gameObject);
			// Unity's Object.Destroy takes effect later in the frame, so a wait runs before the
			// labels are checked.
			host.Run ("wait 0.1");
			level.text = coins.text = "gone";
			PlayerItems.AddItem ("coin", 5);
			PlayerItems.AddItem ("experience", 5);
			// Adding coins and experience after the HUD is destroyed must leave both labels at
			// "gone".
			Assert.Equal ("gone", level.text);
			Assert.Equal ("gone", coins.text);
		}
		finally
		{
			host.Close ();
		}
	}

	[Fact]
	public void APreloaderShownDuringItsFadeOutStaysShown ()
	{
		HostCommands host = HostRun.Start (Farm ());
		try
		{
			GameObject go = new GameObject ("Preloader");
			go.AddComponent<UnityEngine.UI.Image> ();
			preloader pre = go.AddComponent<preloader> ();
			// An empty array gives the preloader no anchors to disable.
			pre.disabling = new UIAnchor[0];
			pre.show ();
			// hide right after show starts the fade-out. The second show comes 0.5 s into it.
			pre.hide ();
			host.Run ("wait 0.5");
			pre.show ();
			host.Run ("wait 3");
			Assert.True (go.activeSelf);
			pre.hide ();
			// A hide after the re-show must leave control enabled.
			Assert.True (Control.enableControl);
		}
		finally
		{
			host.Close ();
		}
	}

	[Fact]
	public void AVolumeTweenAddedWithoutBeginFillsItsSpriteAndACutWindowStaysOnScreen ()
	{
		EngineLoop.Reset ();
		GameObject go = new GameObject ("Bar");
		UIFilledSprite bar = go.AddComponent<UIFilledSprite> ();
		bar.fillAmount = 0f;
		TweenAmount tween = go.AddComponent<TweenAmount> ();
		tween.duration = 0.5f;
		// Thirty frames of 1/30 s make one second, twice the tween's 0.5 s, so the fill must reach
		// 1.
		for (int i = 0; i < 30; i++)
			EngineLoop.Frame (1f / 30f);
		Assert.Equal (1f, bar.fillAmount);

		GuiWindow window = new GameObject ("Window").AddComponent<GuiWindow> ();
		// The rect is 200 larger than the screen in each direction. OnResize must place the window
		// inside the screen.
		window.defaultWndRect = new Rect (0f, 0f, Screen.width + 200f, Screen.height + 200f);
		window.OnResize ();
		Assert.True (window.wndRect.x >= 0f && window.wndRect.y >= 0f);
		Assert.True (window.wndRect.x + window.wndRect.width <= Screen.width && window.wndRect.y + window.wndRect.height <= Screen.height);
	}
}
