/*
 * Drives whole matches to check ring scoring, the multi-target camera, pause and quit, both ways a
 * match ends, and the picture a result scene picks. Most tests start with NewMatch and step
 * match.Frame. The result-scene test instead resets to TinyWin and builds one object by hand.
 * Scene changes are read through Host.Scene, with short steps placed just before and after each
 * expected change.
 */
using UnityEngine;
using Xunit;
using static Host;

/// <summary>
/// The match as a whole: ring scoring, camera, pause and abort, the end; and the result scene.
/// </summary>
public class MatchTests {

	[Fact]
	public void TheShrinkingRingScoresEightLessItsRoundedSizeEveryHalfSecond() {
		Match match = NewMatch();
		match.Frame();
		// With the ring at (30, 15), no score is expected in the first ten seconds, but some is
		// expected by twenty.
		match.ring.transform.position = new Vector3(30, 15, 0);
		match.Run(10);
		Assert.Equal(0, match.spawn.velvetScore);
		match.Run(10);
		int score = match.spawn.velvetScore;
		Assert.True(score > 0);
		// Waits at most 30 frames, half a second, for the next scoring tick.
		for(int frame = 0; frame < 30 && match.spawn.velvetScore == score; frame++) {
			match.Frame();
		}
		// For example, a ring scale of 3.4 rounds to 3, so the tick is 8 - 3 = 5 and the score
		// rises by 5.
		int tick = 8 - Mathf.RoundToInt(match.ring.transform.localScale.x);
		Assert.Equal((score + tick, tick), (match.spawn.velvetScore, match.spawn.velvetTick));
		Assert.Equal(match.spawn.velvetScore.ToString(), match.spawn.scoreText.text);
		Assert.Equal("(+" + tick + ")", match.spawn.tickText.text);
	}

	[Fact]
	public void APlayerLeavingTheRingMakesItGrowBackWithoutScoreThenMoveAndShrinkAgain() {
		Match match = NewMatch();
		match.Frame();
		Vector3 ring = match.ring.transform.position = new Vector3(25, 12, 0);
		match.Run(20);
		GameObject velve = Player("Velve");
		velve.transform.position = ring;
		// Velve stands in the ring for 0.1 s and is then moved 8 units to its right, outside it.
		match.Run(0.1f);
		velve.transform.position = ring + new Vector3(8, 0, 0);
		match.Run(0.1f);
		int score = match.spawn.velvetScore;
		float size = match.ring.transform.localScale.x;
		match.Run(1);
		Assert.Equal((score, 0), (match.spawn.velvetScore, match.spawn.velvetTick));
		Assert.True(match.ring.transform.localScale.x > size);
		// Allows up to 600 frames, ten seconds, for the grown ring to move. Once moved, it must be
		// larger than 16.9 and then shrink again.
		for(int frame = 0; frame < 600 && match.ring.transform.position == ring; frame++) {
			match.Frame();
		}
		Assert.NotEqual(ring, match.ring.transform.position);
		size = match.ring.transform.localScale.x;
		Assert.True(size > 16.9f);
		match.Run(3);
		Assert.True(match.ring.transform.localScale.x < size);
	}

	[Fact]
	public void TheCameraWaitsThenFollowsTheCentreOfItsLivingTargetsInsideTheArenaAndShakes() {
		Match match = NewMatch(players: 2);
		// With spawning disabled no players appear, so only the two follow targets placed here
		// steer the camera.
		match.spawn.enabled = false;
		Transform camera = match.multipleCamera.transform;
		GameObject.Find("FollowVelve").transform.position = new Vector3(4, 2, 0);
		GameObject oley = GameObject.Find("FollowOley");
		oley.transform.position = new Vector3(8, -2, 0);
		match.Run(0.15f);
		Assert.Equal(Vector3.zero, camera.position);
		match.Run(0.85f);
		// The centre of (4, 2) and (8, -2) is (6, 0), at z = -10. After 0.15 s the camera had not
		// moved, and within one second it arrives.
		Assert.True(Vector3.Distance(new Vector3(6, 0, -10), camera.position) < 0.1f);
		oley.transform.position = new Vector3(60, 30, 0);
		match.Run(1);
		// The centre of (4, 2) and (60, 30) would be (32, 16), so the expected (13.2, 6.86) is
		// that centre held inside the arena.
		Assert.True(Vector3.Distance(new Vector3(13.2f, 6.86f, -10), camera.position) < 0.1f);
		match.multipleCamera.Shake(1);
		Assert.InRange(Swing(match, camera), 1.2f, 2f);
		match.Run(0.6f);
		Assert.Equal(6.86f, camera.position.y, 2);
		// Once Oley is destroyed one target remains, and the camera x falls back from 13.2 toward
		// Velve's 4.
		Object.Destroy(oley);
		match.Run(0.5f);
		Assert.Single(match.multipleCamera.targets);
		Assert.InRange(camera.position.x, 10f, 13.2f);
	}

	[Fact]
	public void EscapePausesOnceSomeoneSpawnedEscapeResumesAndQAborts() {
		Match match = NewMatch();
		// Escape before anyone has spawned does not pause.
		Tap(KeyCode.Escape, match.Frame);
		Assert.False(SpawnController.paused);
		match.Run(3.3f);
		Tap(KeyCode.Escape, match.Frame);
		Assert.True(match.spawn.pauseObject.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Vector3 ring = match.ring.transform.localScale;
		match.Run(1);
		Assert.Equal(ring, match.ring.transform.localScale);
		Tap(KeyCode.Escape, match.Frame);
		Assert.False(match.spawn.pauseObject.activeSelf || SpawnController.paused);
		Assert.Equal(1, Time.timeScale);
		Tap(KeyCode.Escape, match.Frame);
		// After pausing again, Q restores a timescale of 1, and the main menu loads between 1.5
		// and 1.7 s later.
		Tap(KeyCode.Q, match.Frame);
		Assert.Equal(1, Time.timeScale);
		match.Run(1.5f);
		Assert.Equal("benis", Scene);
		match.Run(0.2f);
		Assert.Equal("MainMenu", Scene);
	}

	[Theory]
	[InlineData("ARIZONA", "TinyWin")]
	[InlineData("TIANHUO", "TinyTianWin")]
	public void TwoHundredFiftyPointsEndTheMatchForTheSmallPlayers(string giant, string result) {
		Match match = NewMatch(players: 2, giant: giant);
		match.Run(0.1f);
		// The score is set to 249 and then raised by 10, yet it reads 250, so it stops at the
		// winning total.
		match.spawn.velvetScore = 249;
		match.Run(0.1f);
		match.spawn.velvetScore += 10;
		match.Frame();
		Assert.Equal(250, match.spawn.velvetScore);
		Assert.Equal("250", match.spawn.scoreText.text);
		Tap(KeyCode.Escape, match.Frame);
		Assert.False(SpawnController.paused);
		// The hoof is above y = 30 by 1.9 s. Exit is set between 1.9 and 2.1 s, and the result
		// scene loads between 3.3 and 3.45 s.
		match.Run(1.9f);
		Assert.False(GameObject.Find("Transition").GetComponent<Animator>().GetBool("Exit"));
		Assert.True(match.hoof.transform.position.y > 30);
		match.Run(0.2f);
		Assert.True(GameObject.Find("Transition").GetComponent<Animator>().GetBool("Exit"));
		Assert.True(VolumeScript.volumeFading);
		match.Run(1.2f);
		Assert.Equal("benis", Scene);
		match.Run(0.15f);
		Assert.Equal(result, Scene);
	}

	[Theory]
	[InlineData("ARIZONA", "GiantWin")]
	[InlineData("TIANHUO", "GiantTianWin")]
	public void TheGiantWinsWhenEveryPlayerIsOutOfLives(string giant, string result) {
		Match match = NewMatch(players: 2, giant: giant);
		match.Run(0.1f);
		// Velve's lives alone at zero do not end the match; Oley's olives must reach zero as well.
		match.spawn.lives = 0;
		match.Run(5);
		Assert.Equal("benis", Scene);
		match.spawn.olives = 0;
		match.Run(3.5f);
		Assert.Equal(result, Scene);
	}

	[Theory]
	[InlineData(2, "two")]
	[InlineData(3, "three")]
	[InlineData(1, "own")]
	public void AResultSceneShowsItsPictureForTwoOrThreePlayers(int players, string picture) {
		// With one player the given sprite "own" stays; two or three players swap in the matching
		// sprite.
		Engine.Reset("TinyWin");
		PlayersController.playersAmount = players;
		SpriteRenderer renderer = Match.Make("Result").AddComponent<SpriteRenderer>();
		renderer.sprite = new Sprite { name = "own" };
		ChangeBasedOnPlayers change = renderer.gameObject.AddComponent<ChangeBasedOnPlayers>();
		change.twoPlayerSprite = new Sprite { name = "two" };
		change.threePlayerSprite = new Sprite { name = "three" };
		Run(0.05f);
		Assert.Equal(picture, renderer.sprite.name);
	}
}
