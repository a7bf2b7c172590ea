using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part in the tests: frames, keys and the match scene, as Unity drives the scripts.
/// </summary>
static class Host {

	public static string Scene => SceneManager.GetActiveScene().name;

	/// <summary>
	/// Frames of 1/60 s for that many seconds of game time.
	/// </summary>
	public static void Run(float seconds, Action frame = null) {
		for(int i = Mathf.RoundToInt(seconds * 60); i > 0; i--) {
			(frame ?? (() => Engine.Frame(1 / 60f)))();
		}
	}

	public static void Run(this Match match, float seconds) => Run(seconds, match.Frame);

	/// <summary>
	/// A key or button held for one frame.
	/// </summary>
	public static void Tap(KeyCode key, Action frame = null) {
		Input.Press(key);
		Run(1 / 60f, frame);
		Input.Release(key);
	}

	public static Match NewMatch(int players = 1, string giant = "ARIZONA", bool cpu = false) {
		PlayersController.playersAmount = players;
		GiantController.giantName = giant;
		CPUcontroller.cpu = cpu;
		SpawnController.paused = false;
		VolumeScript.volumeFading = false;
		return Match.Build();
	}

	public static GameObject Player(string name) => GameObject.Find(name + "(Clone)");

	/// <summary>
	/// How far an object swings up and down over the next ten frames.
	/// </summary>
	public static float Swing(Match match, Transform transform) {
		float low = float.MaxValue, high = float.MinValue;
		for(int frame = 0; frame < 10; frame++) {
			match.Frame();
			low = Mathf.Min(low, transform.position.y);
			high = Mathf.Max(high, transform.position.y);
		}
		return high - low;
	}

	/// <summary>
	/// Steps a match until the hoof lands, for at most the given seconds, and one frame more for
	/// the scripts to see it.
	/// </summary>
	public static void UntilLanding(Match match, float seconds) {
		for(int i = 0; i < seconds * 60 && match.hoofAnimator.state != "Hoofgrounded"; i++) {
			match.Frame();
		}
		Assert.Equal("Hoofgrounded", match.hoofAnimator.state);
		match.Frame();
	}
}
