/*
 * Tests the options screen and the components that apply saved settings. Options() builds a main
 * camera carrying four image effects linked to a SpecFXHelper, plus an OptionsController with its
 * resolution and anti-aliasing labels, and runs one frame. Settings changed through the controller
 * are checked in Unity's live values and in PlayerPrefs. Later tests check that SetOptions and the
 * Set* widgets read those saved values back at start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

// Options.
public class OptionsTests
{
	static OptionsController Options(out SpecFXHelper fx)
	{
		Game g = Host.NewGame();
		GameObject cam = new GameObject("MenuCam");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		fx = cam.AddComponent<SpecFXHelper>();
		fx.ssComp = cam.AddComponent<SunShafts>();
		fx.dofComp = cam.AddComponent<DepthOfField>();
		fx.aoComp = cam.AddComponent<ScreenSpaceAmbientObscurance>();
		fx.fxaaComp = cam.AddComponent<Antialiasing>();
		OptionsController oc = Host.Add<OptionsController>("Options");
		oc.resText = Host.Add<Text>("ResText");
		oc.aaText = Host.Add<Text>("AAText");
		g.Frame();
		return oc;
	}

	[Fact]
	public void AntiAliasingStepsAndEffectsToggleOnTheMainCamera()
	{
		SpecFXHelper fx;
		OptionsController oc = Options(out fx);
		Assert.Equal("0x", oc.aaText.text);
		Assert.False(fx.ssComp.enabled);
		// Starting from 0x, RaiseAA steps through 2, 4 and 8, and a fourth press stays at 8.
		// LowerAA from 8 then saves 4.
		int[] expected = { 2, 4, 8, 8 };
		foreach (int aa in expected)
		{
			oc.SendMessage("RaiseAA");
			Assert.Equal(aa, QualitySettings.antiAliasing);
		}
		Assert.Equal("8x", oc.aaText.text);
		Assert.Equal(8, PlayerPrefs.GetInt("AntiAliasing"));
		oc.SendMessage("LowerAA");
		Assert.Equal(4, PlayerPrefs.GetInt("AntiAliasing"));

		oc.SendMessage("ToggleSunShafts", true);
		oc.SendMessage("ToggleDepthOfField", true);
		oc.SendMessage("ToggleAmbientOcclusion", true);
		oc.SendMessage("ToggleFXAA", true);
		Assert.True(fx.ssComp.enabled && fx.dofComp.enabled && fx.aoComp.enabled && fx.fxaaComp.enabled);
		oc.SendMessage("ToggleDepthOfField", false);
		Assert.False(fx.dofComp.enabled);
		// The default of 1 means this passes only if 0 was actually saved for the disabled effect.
		Assert.Equal(0, PlayerPrefs.GetInt("UseDepthOfField", 1));
	}

	[Fact]
	public void ResolutionStaysInTheListAndIsApplied()
	{
		SpecFXHelper fx;
		OptionsController oc = Options(out fx);
		// From 1280 x 720, two raises reach 1920 x 1080, and three lowers from there reach 800 x
		// 600. SetRes then applies the shown width together with the full-screen choice.
		Assert.Equal("1280 x 720", oc.resText.text);
		oc.SendMessage("RaiseResText");
		oc.SendMessage("RaiseResText");
		Assert.Equal("1920 x 1080", oc.resText.text);
		oc.SendMessage("LowerResText");
		oc.SendMessage("LowerResText");
		oc.SendMessage("LowerResText");
		Assert.Equal("800 x 600", oc.resText.text);
		oc.SendMessage("ToggleFullScreen", true);
		oc.SendMessage("SetRes");
		Assert.Equal(800, Screen.width);
		Assert.True(Screen.fullScreen);
	}

	[Fact]
	public void VSyncAndVolumeAreSavedAndRestoredAtStart()
	{
		SpecFXHelper fx;
		OptionsController oc = Options(out fx);
		oc.SendMessage("ToggleVSync", false);
		oc.SendMessage("ControlVolume", 0.3f);
		oc.SendMessage("RaiseAA");
		// Overwrites the live values after they were saved, so the start-up components must
		// restore them from PlayerPrefs: vsync 0, anti-aliasing 2 from the single RaiseAA, and
		// volume 0.3.
		QualitySettings.vSyncCount = 1;
		QualitySettings.antiAliasing = 0;
		AudioListener.volume = 1;

		Host.Add<SetOptions>("Settings");
		SetToggle vs = Host.Add<SetToggle>("VSyncToggle");
		// The toggle starts on, and after one frame both the toggle and the slider must show the
		// saved values.
		vs.With<Toggle>().isOn = true;
		vs.showVS = true;
		SetSlider slider = Host.Add<SetSlider>("Volume");
		slider.With<Slider>();
		Game.Current.Frame();
		Assert.Equal(0, QualitySettings.vSyncCount);
		Assert.Equal(2, QualitySettings.antiAliasing);
		Assert.Equal(0.3f, AudioListener.volume);
		Assert.False(vs.GetComponent<Toggle>().isOn);
		Assert.Equal(0.3f, slider.GetComponent<Slider>().value);
	}

	[Fact]
	public void LowModeSavesLowSettingsAndLightHolderSwitchesLights()
	{
		Host.NewGame();
		// The nonzero starting prefs, together with a GetInt default of 5 below, make the check
		// fail unless SetToLow writes 0 to each of the six keys.
		PlayerPrefs.SetInt("UseSunShafts", 1);
		PlayerPrefs.SetInt("AntiAliasing", 8);
		LowMode low = Host.Add<LowMode>("LowButton");
		low.With<Image>();
		LightHolder lights = Host.Add<LightHolder>("Lights");
		lights.lights = new[] { new GameObject("Lamp1"), new GameObject("Lamp2") };
		lights.singleLight = new GameObject("Sun");
		Game.Current.Frame();
		Assert.True(lights.lights[0].activeSelf);
		Assert.False(lights.singleLight.activeSelf);

		low.SendMessage("SetToLow");
		Assert.Equal(Color.green, low.GetComponent<Image>().color);
		foreach (string key in new[] { "UseSunShafts", "UseDepthOfField", "UseAmbientOcclusion", "AntiAliasing", "UseVSync", "UseDL" })
			Assert.Equal(0, PlayerPrefs.GetInt(key, 5));

		// After the first ToggleValue the second lamp is active. After the second it is off, the
		// single light is on, and ambient intensity is 1.5.
		lights.SendMessage("ToggleValue");
		Assert.True(lights.lights[1].activeSelf);
		lights.SendMessage("ToggleValue");
		Assert.False(lights.lights[1].activeSelf);
		Assert.True(lights.singleLight.activeSelf);
		Assert.Equal(1.5f, RenderSettings.ambientIntensity);
	}
}
