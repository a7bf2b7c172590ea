/*
 * Checks the player-select scripts on scenes built by hand after Engine.Reset. It covers the
 * player count with the second and third player panels, the computer marker, the giant choice with
 * its name, icon, music and in-match hoof art, the pony colour, and leaving by Start or Back.
 * Giant name, player count and computer flag are statics. Tests therefore set them first, and
 * later scenes read what earlier calls left.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host;
using static Match;

/// <summary>
/// Player select: player count, computer giant, giant choice, pony colour, leaving.
/// </summary>
public class PlayerSelectTests {

	/// <summary>
	/// Each named button is tagged Button. The test with the inactive Hidden button shows that
	/// Start disables only the active ones.
	/// </summary>
	static CharSelectController CharSelect(params string[] buttons) {
		Engine.Reset("PlayerSelect");
		foreach(string name in buttons) {
			Make(name, tag: "Button").AddComponent<Button>();
		}
		CharSelectController select = Make("CharSelect").AddComponent<CharSelectController>();
		select.p2 = Make("p2");
		select.p3 = Make("p3");
		select.transAnim = Make("Transition").AddComponent<Animator>();
		return select;
	}

	[Fact]
	public void ThePlayerCountStaysBetweenOneAndThreeAndShowsTheSecondAndThirdPlayer() {
		// Starting from 7, adding the PlayersController clamps the count to 3, and AddPlayer at 3
		// leaves it at 3.
		PlayersController.playersAmount = 7;
		CharSelectController select = CharSelect();
		PlayersController players = Make("Players").AddComponent<PlayersController>();
		Assert.Equal(3, PlayersController.playersAmount);
		players.AddPlayer();
		Run(0.05f);
		Assert.Equal(3, PlayersController.playersAmount);
		Assert.True(select.p2.activeSelf && select.p3.activeSelf);
		players.RemovePlayer();
		Run(0.05f);
		Assert.True(select.p2.activeSelf);
		Assert.False(select.p3.activeSelf);
		// Two removals from 2 stop at 1, not at 0.
		players.RemovePlayer();
		players.RemovePlayer();
		Run(0.05f);
		Assert.Equal(1, PlayersController.playersAmount);
		Assert.False(select.p2.activeSelf);
	}

	[Fact]
	public void TheComputerMarkerSitsOneAndAHalfRightOfItsStartOnlyWithTheComputer() {
		Engine.Reset("PlayerSelect");
		CPUcontroller.cpu = false;
		CPUcontroller cpu = Make("CPU").AddComponent<CPUcontroller>();
		AIselect marker = Make("AI marker", 2, 1).AddComponent<AIselect>();
		Run(0.05f);
		Assert.Equal(new Vector3(2, 1, 0), marker.transform.position);
		// Two MoveIt calls with cpu true still leave the marker just 1.5 right of its start. With
		// cpu false, MoveIt puts it back.
		cpu.CPUtrue();
		marker.MoveIt();
		marker.MoveIt();
		Assert.True(CPUcontroller.cpu);
		Assert.Equal(new Vector3(3.5f, 1, 0), marker.transform.position);
		cpu.CPUfalse();
		marker.MoveIt();
		Assert.False(CPUcontroller.cpu);
		Assert.Equal(new Vector3(2, 1, 0), marker.transform.position);
	}

	static (GameObject ari, GameObject tian, AudioSource music, AudioClip tianClip) GiantScene() {
		GameObject ari = Make("Arizona icon"), tian = Make("Tianhuo icon");
		ari.SetActive(false);
		tian.SetActive(false);
		IconC icons = Make("Icon").AddComponent<IconC>();
		(icons.ariIcon, icons.tianIcon) = (ari, tian);
		GameObject musicObject = Make("Music");
		AudioSource music = musicObject.AddComponent<AudioSource>();
		MainMusicScript mainMusic = musicObject.AddComponent<MainMusicScript>();
		mainMusic.tianhuoMusic = new AudioClip();
		Run(0.05f);
		return (ari, tian, music, mainMusic.tianhuoMusic);
	}

	[Fact]
	public void TheGiantStartsAsArizonaOnceAndBothArrowsSwitchItWithTextIconMusicAndHoof() {
		Engine.Reset("PlayerSelect");
		GiantController.firstTime = false;
		GiantController giant = Make("Giant").AddComponent<GiantController>();
		GameObject label = Make("Giant name");
		TextMeshProUGUI text = label.AddComponent<TextMeshProUGUI>();
		label.AddComponent<GiantText>();
		Run(0.05f);
		Assert.Equal("ARIZONA", text.text);
		// The name starts at ARIZONA here, and one step left gives TIANHUO.
		giant.nameLeft();
		Run(0.05f);
		Assert.Equal("TIANHUO", text.text);
		// Two steps right from TIANHUO come back to TIANHUO, so the choice alternates between the
		// two giants.
		giant.nameRight();
		giant.nameRight();
		// The new scene keeps the static name TIANHUO. Its icon, music and a new match's hoof
		// sprite, shadow, print and death objects all follow it.
		Engine.Reset("PlayerSelect");
		Make("Giant").AddComponent<GiantController>();
		var (ari, tian, music, tianClip) = GiantScene();
		Assert.Equal("TIANHUO", GiantController.giantName);
		Assert.True(tian.activeSelf);
		Assert.False(ari.activeSelf);
		// For Tianhuo the clip is assigned and playing, while for Arizona the source keeps a null
		// clip and stays silent.
		Assert.Same(tianClip, music.clip);
		Assert.True(music.isPlaying);
		Match match = NewMatch(giant: "TIANHUO");
		match.Run(0.05f);
		Assert.Same(match.hoof.tianHoof, match.hoof.sr.sprite);
		Assert.Same(match.hoof.tianShade, match.hoof.shadow.sprite);
		Assert.Same(match.hoof.printObjectTian, match.hoof.printObject);
		Assert.Same(match.hoof.deathObjectTian, match.hoof.deathObject);
	}

	[Fact]
	public void ArizonaKeepsTheMusicItHasAndShowsOnlyItsOwnIcon() {
		Engine.Reset("PlayerSelect");
		GiantController.giantName = "ARIZONA";
		var (ari, tian, music, _) = GiantScene();
		Assert.True(ari.activeSelf);
		Assert.False(tian.activeSelf);
		Assert.Null(music.clip);
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void ThePonyTakesItsColourFromTheThreeSliders() {
		Engine.Reset("PlayerSelect");
		GameObject pony = Make("Pony");
		Image image = pony.AddComponent<Image>();
		PonyColor colour = pony.AddComponent<PonyColor>();
		(colour.r, colour.g, colour.b) = (Make("r").AddComponent<Slider>(), Make("g").AddComponent<Slider>(), Make("b").AddComponent<Slider>());
		(colour.r.value, colour.g.value, colour.b.value) = (255, 51, 0);
		// Slider values run 0 to 255 and are scaled by 1/255, so 255, 51 and 0 give the colour (1,
		// 0.2, 0).
		Run(0.05f);
		Assert.Equal(new Color(1, 0.2f, 0, 1), image.color);
	}

	[Fact]
	public void StartDisablesTheButtonsFadesTheMusicAndLoadsTheMatchAfterOnePointThreeSeconds() {
		CharSelectController select = CharSelect("Play", "Back", "Hidden");
		GameObject play = GameObject.Find("Play"), back = GameObject.Find("Back"), hidden = GameObject.Find("Hidden");
		hidden.SetActive(false);
		VolumeScript.volumeFading = false;
		Run(0.05f);
		select.FadeButtons("Start");
		Assert.False(play.GetComponent<Button>().enabled || back.GetComponent<Button>().enabled);
		// The inactive Hidden button keeps its enabled flag.
		Assert.True(hidden.GetComponent<Button>().enabled);
		Assert.True(VolumeScript.volumeFading);
		Run(0.05f);
		// Exit is set between 0.1 and 0.2 s after Start, and the match scene benis loads between
		// 1.3 and 1.4 s.
		Assert.False(select.transAnim.GetBool("Exit"));
		Run(0.1f);
		Assert.True(select.transAnim.GetBool("Exit"));
		Run(1.1f);
		Assert.Equal("PlayerSelect", Scene);
		Run(0.1f);
		Assert.Equal("benis", Scene);
	}

	[Fact]
	public void BackLoadsTheMainMenuAndAnUnknownOptionLoadsNothing() {
		CharSelectController select = CharSelect();
		Run(0.05f);
		select.FadeButtons("Options");
		Run(3);
		Assert.Equal("PlayerSelect", Scene);
		// Back loads the main menu within one frame, with no transition wait.
		select.FadeButtons("Back");
		Run(1 / 60f);
		Assert.Equal("MainMenu", Scene);
	}
}
