/*
 * Builds bare main-menu scenes object by object after Engine.Reset and checks the menu scripts
 * against them. It covers the button fade with its load or quit, the menu stomp with its shake and
 * music fade, the instructions panel, the volume settings and sliders, and the click sound. Fields
 * are wired by hand, and a short Run lets the scripts start before the test calls them. Static
 * volume values are set explicitly because they outlive each test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host;
using static Match;

/// <summary>
/// The main menu: buttons, stomp, instructions, volume, click sound.
/// </summary>
public class MenuTests {

	/// <summary>
	/// Wires a MenuController to a fade animator on its own object, Play and Quit buttons and a
	/// transition animator. It then runs 0.1 s so the controller has started before use.
	/// </summary>
	static (MenuController, Animator fade, Animator transition, GameObject[] buttons) Menu() {
		Engine.Reset("MainMenu");
		GameObject menu = Make("Menu");
		Animator fade = menu.AddComponent<Animator>();
		MenuController controller = menu.AddComponent<MenuController>();
		controller.button1 = Make("Play");
		controller.button2 = Make("Quit");
		controller.transAnim = Make("Transition").AddComponent<Animator>();
		Run(0.1f);
		return (controller, fade, controller.transAnim, new[] { controller.button1, controller.button2 });
	}

	[Fact]
	public void StartHidesTheButtonsAndLoadsPlayerSelectAfterTwoPointEightSeconds() {
		var (menu, fade, transition, buttons) = Menu();
		menu.FadeButtons("Start");
		Assert.False(buttons[0].activeSelf || buttons[1].activeSelf);
		Assert.True(fade.GetBool("Fade"));
		// Exit is set between 1.55 and 1.65 s after Start, and PlayerSelect loads between 2.75 and
		// 2.85 s.
		Run(1.55f);
		Assert.False(transition.GetBool("Exit"));
		Run(0.1f);
		Assert.True(transition.GetBool("Exit"));
		Run(1.1f);
		Assert.Equal("MainMenu", Scene);
		Run(0.1f);
		Assert.Equal("PlayerSelect", Scene);
	}

	[Fact]
	public void EndQuitsInsteadOfLoadingAndAnUnknownOptionDoesNeither() {
		var (menu, _, _, _) = Menu();
		// An option that is neither Start nor End neither quits nor loads, even after four
		// seconds.
		menu.FadeButtons("Options");
		Run(4);
		Assert.False(Application.quitCalled);
		Assert.Equal("MainMenu", Scene);
		(menu, _, _, _) = Menu();
		// A fresh menu is built first, so End runs in its own scene.
		menu.FadeButtons("End");
		Run(3);
		Assert.True(Application.quitCalled);
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void TheMenuStompFadesTheMusicShakesTheCameraOnceAndComesBackToRest() {
		Engine.Reset("MainMenu");
		VolumeScript.volumeFading = false;
		GameObject camera = Make("Main Camera", 0, 1);
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraScript>();
		GameObject sound = Make("stompSound");
		sound.tag = "Sound";
		GameObject stomper = Make("Stomper", 0, 3);
		MenuStomper menuStomper = stomper.AddComponent<MenuStomper>();
		menuStomper.a = stomper.AddComponent<Animator>();
		// The camera starts at y = 1. During the 0.5 s shake it must peak between 1.3 and 1.7,
		// then come back exactly to (0, 1, 0).
		menuStomper.shakeTimer = 0.5f;
		menuStomper.stompSound = Engine.Prefab(sound);
		Run(1);
		Assert.False(VolumeScript.volumeFading);
		// Clicked moves the stomper to x = -4, keeps its y of 3 and sets Stomp.
		menuStomper.Clicked(-4);
		Assert.Equal(new Vector3(-4, 3, 0), stomper.transform.position);
		Assert.True(menuStomper.a.GetBool("Stomp"));
		float highest = 1;
		for(int frame = 0; frame < 60; frame++) {
			Run(1 / 60f);
			highest = Mathf.Max(highest, camera.transform.position.y);
		}
		Assert.True(VolumeScript.volumeFading);
		Assert.InRange(highest, 1.3f, 1.7f);
		Run(1);
		Assert.Equal(new Vector3(0, 1, 0), camera.transform.position);
		GameObject[] sounds = GameObject.FindGameObjectsWithTag("Sound");
		// Exactly one stomp sound spawns, at the stomper's new position.
		Assert.Equal(new Vector3(-4, 3, 0), Assert.Single(sounds).transform.position);
	}

	[Fact]
	public void InstructionsCloseOnAClickOutsideTheirBoxOnly() {
		Engine.Reset("MainMenu");
		Camera camera = Make("Main Camera").AddComponent<Camera>();
		GameObject panel = Make("Instructions");
		panel.SetActive(false);
		GameObject buttonObject = Make("Instructions Button");
		Button button = buttonObject.AddComponent<Button>();
		InstructionButton instructions = buttonObject.AddComponent<InstructionButton>();
		instructions.instructions = panel;
		// The box runs from corner (-3, 2) to corner (3, -2), so a click at (2.5, -1.5) is inside
		// it and leaves the panel open.
		instructions.tl = Make("tl", -3, 2);
		instructions.br = Make("br", 3, -2);
		Animator animator = panel.AddComponent<Animator>();
		OpenInstructions open = panel.AddComponent<OpenInstructions>();
		Run(0.1f);
		instructions.OpenInstructions();
		Assert.True(panel.activeSelf);
		Assert.False(button.enabled);
		Input.mousePosition = camera.WorldToScreenPoint(new Vector3(2.5f, -1.5f));
		Tap(KeyCode.Mouse0);
		Assert.True(panel.activeSelf);
		// The point (2.5, 2.5) lies above the top edge y = 2, so this click closes the panel and
		// re-enables the button.
		Input.mousePosition = camera.WorldToScreenPoint(new Vector3(2.5f, 2.5f));
		Tap(KeyCode.Mouse0);
		Assert.False(panel.activeSelf);
		Assert.True(button.enabled);
		open.OpenInstr();
		Assert.True(animator.GetBool("Open"));
		open.CloseInstr();
		Assert.False(animator.GetBool("Open"));
	}

	static AudioSource Source(bool sfx) {
		GameObject g = Make(sfx ? "click" : "music");
		AudioSource source = g.AddComponent<AudioSource>();
		g.AddComponent<AudioScript>().sfx = sfx;
		return source;
	}

	static Slider Slider(bool music) {
		GameObject g = Make(music ? "Music Slider" : "SFX Slider");
		Slider slider = g.AddComponent<Slider>();
		g.AddComponent<VolumeSlider>().isMusic = music;
		return slider;
	}

	[Fact]
	public void VolumesAreSetOnTheFirstStartOnlyAndTheSlidersStoreTheirOwn() {
		Engine.Reset("MainMenu");
		Make("First Launch").AddComponent<FirstLaunch>();
		Make("VolumeManager").AddComponent<VolumeScript>();
		Slider music = Slider(true), sfx = Slider(false);
		AudioSource song = Source(false), click = Source(true);
		// Fading is set beforehand to show that a first start clears it.
		VolumeScript.volumeFading = true;
		Run(0.1f);
		Assert.False(VolumeScript.volumeFading);
		// The first-start defaults are 0.8 for music and 1 for effects.
		Assert.Equal((0.8f, 1f), (music.value, sfx.value));
		sfx.value = 0.4f;
		sfx.GetComponent<VolumeSlider>().UseSlider();
		Run(0.1f);
		Assert.Equal((0.8f, 0.4f), (VolumeScript.volume, VolumeScript.sfxVolume));
		Assert.Equal((0.8f, 0.4f), (song.volume, click.volume));
		// After a second reset with FirstLaunch the stored 0.4 remains, so the defaults are
		// applied only once.
		Engine.Reset("MainMenu");
		Make("First Launch").AddComponent<FirstLaunch>();
		Run(0.1f);
		Assert.Equal(0.4f, VolumeScript.sfxVolume);
	}

	[Fact]
	public void WhileFadingTheMusicDropsByOneASecondToSilenceAndEffectsKeepTheirVolume() {
		Engine.Reset("MainMenu");
		(VolumeScript.volume, VolumeScript.sfxVolume, VolumeScript.volumeFading) = (0.8f, 0.9f, false);
		AudioSource song = Source(false), click = Source(true);
		Run(0.1f);
		VolumeScript.volumeFading = true;
		Run(0.5f);
		// Falling one per second from 0.8, half a second leaves 0.3. The next half second would go
		// below zero, and the volume stops at 0.
		Assert.InRange(song.volume, 0.29f, 0.31f);
		Assert.Equal(0.9f, click.volume);
		Run(0.5f);
		Assert.Equal(0f, song.volume);
	}

	[Fact]
	public void AClickSpawnsOneSoundThatRemovesItselfWhenItsTimerRunsOut() {
		Engine.Reset("MainMenu");
		GameObject sound = Effect("clickSound", 0.5f, "Sound");
		GameObject maker = Make("Click Maker", 2, 1);
		ClickMaker clickMaker = maker.AddComponent<ClickMaker>();
		clickMaker.clickSound = sound;
		Run(0.1f);
		clickMaker.MakeClick();
		Assert.Equal(new Vector3(2, 1, 0), Assert.Single(GameObject.FindGameObjectsWithTag("Sound")).transform.position);
		// The sound is still there 0.45 s after the click and gone by 0.55 s, which brackets the
		// 0.5 given to Effect.
		Run(0.45f);
		Assert.Single(GameObject.FindGameObjectsWithTag("Sound"));
		Run(0.1f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Sound"));
	}
}
