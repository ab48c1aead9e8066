/*
 * Tests the menu components one at a time in a fresh game built through Host, without the network
 * scene. Menu() assembles a MenuController with three menu pages, a menu camera and a one-second
 * ImgFade fader, then runs one frame so their start-up code has run. Level loads are not
 * performed: they are recorded by replacing Game.BuildLevel with a list append. The other tests
 * follow the same pattern: add a component and the UI parts it needs, run a frame, then send
 * messages and step frames or seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Menus.
public class MenuTests
{
	static MenuController Menu(out List<int> levels)
	{
		Game g = Host.NewGame();
		// The list goes through a local because a C# lambda cannot capture an out parameter.
		List<int> built = levels = new List<int>();
		g.BuildLevel = n => built.Add(n);
		MenuController mc = Host.Add<MenuController>("Menu");
		mc.menus = new[] { new GameObject("Main"), new GameObject("Lobby"), new GameObject("Options") };
		mc.menuCam = new GameObject("MenuCam");
		ImgFade fade = Host.Add<ImgFade>("Fader");
		fade.With<Image>();
		fade.fadeTime = 1;
		mc.fader = fade.gameObject;
		g.Frame();
		return mc;
	}

	[Fact]
	public void MenuStartsOnMenuZeroSwitchesAndCloses()
	{
		List<int> levels;
		MenuController mc = Menu(out levels);
		Assert.True(mc.menus[0].activeSelf);
		Assert.False(mc.menus[1].activeSelf || mc.menus[2].activeSelf);

		// ChangeToMenu shows only the requested page. CloseMenu then hides that page, the
		// controller's own object and the menu camera.
		mc.SendMessage("ChangeToMenu", 2);
		Assert.Equal(2, mc.curMenu);
		Assert.False(mc.menus[0].activeSelf || mc.menus[1].activeSelf);
		Assert.True(mc.menus[2].activeSelf);

		mc.SendMessage("CloseMenu");
		Assert.False(mc.menus[2].activeSelf || mc.gameObject.activeSelf || mc.menuCam.activeSelf);
	}

	[Fact]
	public void QuitFadesThenQuitsAndQuitToMainMenuReloadsLevelZero()
	{
		List<int> levels;
		MenuController mc = Menu(out levels);
		// QuitGame waits for the one-second fade: after 10 frames the game has not quit, and after
		// one more second it has quit and the fader is fading out.
		mc.SendMessage("QuitGame");
		Game.Current.Frames(10);
		Assert.False(Game.Current.Quit);
		Game.Current.Seconds(1);
		Assert.True(Game.Current.Quit);
		Assert.True(mc.fader.GetComponent<ImgFade>().fadingOut);

		// QuitToMainMenu builds level 0 once the fade ends and destroys the controller, which
		// Unity's bool conversion then reports as false.
		mc.SendMessage("QuitToMainMenu");
		Game.Current.Seconds(1.1f);
		Assert.Equal(new[] { 0 }, levels);
		Assert.False(mc);
	}

	[Fact]
	public void FadersLoadOrQuitWhenTheFadeEnds()
	{
		List<int> levels;
		MenuController mc = Menu(out levels);
		ImgFade fade = mc.fader.GetComponent<ImgFade>();
		// With a two-second fade, alpha is near half after one second. LoadOnFade makes the end of
		// the fade build level 1.
		fade.fadeTime = 2;
		fade.SendMessage("LoadOnFade");
		fade.SendMessage("Fade");
		Game.Current.Seconds(1);
		Assert.InRange(fade.GetComponent<Image>().color.a, 0.4f, 0.6f);
		Game.Current.Seconds(1.1f);
		Assert.Equal(new[] { 1 }, levels);

		Game g = Host.NewGame();
		TextFade text = Host.Add<TextFade>("Title");
		text.With<Text>().color = new Color(1, 1, 1, 0);
		text.fadeTime = 1;
		// fadeOnStart fades the text in from alpha 0. A later Fade with fadeTime 2 is again about
		// half done after one second.
		text.fadeOnStart = true;
		g.Seconds(1.1f);
		Assert.True(text.GetComponent<Text>().color.a > 0.95f);
		text.fadeTime = 2;
		text.SendMessage("Fade");
		g.Seconds(1);
		Assert.InRange(text.GetComponent<Text>().color.a, 0.4f, 0.6f);
	}

	[Fact]
	public void DisclaimerIsSkippedOnlyOnceSeenAndWhenAllowed()
	{
		// Runs once with SawDisclaimer sent to the skippable checker and once without. Level 1 is
		// built only in the seen case, and the second checker, whose skip is not set, adds no load
		// in either case.
		foreach (bool seen in new[] { false, true })
		{
			Game g = Host.NewGame();
			List<int> levels = new List<int>();
			g.BuildLevel = levels.Add;
			CheckDisclaimer first = Host.Add<CheckDisclaimer>("Disclaimer");
			first.skip = true;
			if (seen) first.SendMessage("SawDisclaimer");
			CheckDisclaimer noSkip = Host.Add<CheckDisclaimer>("Disclaimer2");
			g.Frames(3);
			Assert.Equal(seen ? new[] { 1 } : new int[0], levels);
		}
	}

	[Fact]
	public void SearchingTextCyclesItsDots()
	{
		Game g = Host.NewGame();
		SearchHelper s = Host.Add<SearchHelper>("Searching");
		s.With<Text>().text = "Searching";
		s.speed = 0.1f;
		List<string> seen = new List<string>();
		// Records each text only when it differs from the last one, so the list holds the distinct
		// steps: dots grow from none to three and then start over.
		for (int i = 0; i < 60; i++) { g.Frame(); string t = s.GetComponent<Text>().text; if (seen.Count == 0 || seen[seen.Count - 1] != t) seen.Add(t); }
		Assert.Equal(new[] { "Searching", "Searching.", "Searching..", "Searching...", "Searching", "Searching." }, seen.GetRange(0, 6));
	}

	[Fact]
	public void TextColourTogglesAndPasswordShowsOrHides()
	{
		Game g = Host.NewGame();
		ToggleTextColor t = Host.Add<ToggleTextColor>("Label");
		t.With<Text>();
		t.col1 = Color.white;
		t.col2 = Color.green;
		ShowHidePass pass = Host.Add<ShowHidePass>("Password");
		pass.With<InputField>().contentType = InputField.ContentType.Password;
		pass.txt = new GameObject("PassText");
		g.Frame();
		// Toggle alternates between the two colours, starting with col2.
		t.SendMessage("Toggle");
		Assert.Equal(Color.green, t.GetComponent<Text>().color);
		t.SendMessage("Toggle");
		Assert.Equal(Color.white, t.GetComponent<Text>().color);

		// Switch(true) changes the content type at once, but the text object is inactive right
		// afterwards and becomes active only after the next frame.
		pass.SendMessage("Switch", true);
		Assert.Equal(InputField.ContentType.Standard, pass.GetComponent<InputField>().contentType);
		Assert.False(pass.txt.activeSelf);
		g.Frame();
		Assert.True(pass.txt.activeSelf);
		pass.SendMessage("Switch", false);
		Assert.Equal(InputField.ContentType.Password, pass.GetComponent<InputField>().contentType);
	}

	[Fact]
	public void MenuOffHelperGivesControlBackToThePlayer()
	{
		Game g = Host.NewGame();
		// The helper sits on a camera tagged MainCamera under "Dad", with a "Canvas" object
		// present. TurnOnChar clears menuOn and re-enables the first-person controller.
		new GameObject("Canvas");
		var fps = Host.Add<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>("Dad");
		GameObject cam = new GameObject("DadCam");
		cam.tag = "MainCamera";
		cam.transform.SetParent(fps.transform);
		cam.AddComponent<Camera>();
		InGameMenuHelper igmh = cam.AddComponent<InGameMenuHelper>();
		igmh.tabMenuPrefab = new GameObject("TabMenu");
		MenuOffHelper off = Host.Add<MenuOffHelper>("Resume");
		g.Frame();
		igmh.menuOn = true;
		fps.enabled = false;
		off.SendMessage("TurnOnChar");
		Assert.False(igmh.menuOn);
		Assert.True(fps.enabled);
	}
}
