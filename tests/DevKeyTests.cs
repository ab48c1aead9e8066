/*
 * Drives developer hotkeys in one fresh game instance at a time: each test makes a game with
 * Host.NewGame, attaches the scripts, presses keys between frames, and reads back the screenshot
 * list, camera states and level loads.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Developer keys.
public class DevKeyTests
{
	[Fact]
	public void ScreenshotKeyNumbersItsShots()
	{
		Game g = Host.NewGame();
		Host.Add<ScreenShoterino>("Shooter");
		g.Frame();
		// Two presses with frames between them should give two names numbered 000 and 001, so the
		// counter starts at zero and advances once per shot.
		g.Press("c");
		g.Frame();
		g.Frame();
		g.Press("c");
		g.Frame();
		Assert.Equal(new[] { "Screenshot000.png", "Screenshot001.png" }, g.Screenshots);
	}

	[Fact]
	public void ToggleOwnersSwapsPlayersAndCyclesCameras()
	{
		Game g = Host.NewGame();
		List<int> levels = new List<int>();
		// Routing level builds into a list lets the final reload be checked as a request for level
		// 0.
		g.BuildLevel = levels.Add;
		ToggleOwners t = Host.Add<ToggleOwners>("Dev");
		BabyAnimator baby = Host.Add<BabyAnimator>("BabyBody");
		baby.With<Animator>();
		t.babyobjs = new[] { baby.gameObject };
		t.babycam = Host.Add<Camera>("BabyCam");
		t.babyAud = t.babycam.With<AudioListener>();
		t.dadcam = Host.Add<Camera>("DadCam");
		t.dadAud = t.dadcam.With<AudioListener>();
		// Dad's camera starts active and the baby's camera and listener start off, so "v" visibly
		// swaps ownership.
		t.babycam.enabled = t.babyAud.enabled = false;
		t.cams = new[] { new GameObject("Cam1"), new GameObject("Cam2"), new GameObject("Cam3") };
		g.Frame();

		g.Press("v");
		g.Frame();
		Assert.True(baby.isOwner && t.babyCam && t.babycam.enabled);
		Assert.False(t.dadcam.enabled);

		g.Press("2");
		g.Frame();
		Assert.Equal(1, t.curCam);
		Assert.True(t.cams[1].activeSelf);
		Assert.False(t.cams[0].activeSelf || t.babycam.enabled);
		// A second "2" while camera index 1 is active turns it off, sets curCam to 99 and hands
		// the view back to the baby camera.
		g.Press("2");
		g.Frame();
		Assert.Equal(99, t.curCam);
		Assert.False(t.cams[1].activeSelf);
		Assert.True(t.babycam.enabled);

		g.Press("4");
		g.Frame();
		Assert.True(t.dadcam.enabled && t.dadAud.enabled);
		Assert.False(t.babycam.enabled);

		// Both keys land in one frame and should give one timestamped screenshot plus a load of
		// level 0.
		g.Press("mouse0");
		g.Press("r");
		g.Frame();
		Assert.Matches(@"^Screenshot_\d{4}-\d\d-\d\d_\d\d-\d\d-\d\d-\d{3}\.png$", Assert.Single(g.Screenshots));
		Assert.Equal(new[] { 0 }, levels);
	}
}
