/*
 * Checks the giant's hoof in a built match. Each test resets the shared static settings through
 * NewMatch and then steps 1/60 s frames. It reads the hoof, its animator and the clones it spawns
 * by name. Mouse tests aim in world space through Aim and press or release Mouse0, while computer
 * tests pass cpu: true and wait with UntilLanding. The 3.3 s warm-up gets past the opening period
 * in which no stomp is accepted.
 */
using UnityEngine;
using Xunit;
using static Host;

/// <summary>
/// The giant's hoof in "benis", driven by the mouse and by the computer.
/// </summary>
public class HoofTests {

	/// <summary>
	/// Converts a world point to screen space through the match camera, so targets are given in
	/// world units wherever the camera has moved.
	/// </summary>
	static void Aim(Match match, float x, float y) {
		Input.mousePosition = match.multipleCamera.GetComponent<Camera>().WorldToScreenPoint(new Vector3(x, y));
	}

	[Fact]
	public void HoldingChargesTheStompAndTheLandingShakesTheViewAndLeavesItsMarksAtPrintSpawn() {
		Match match = NewMatch();
		match.Run(3.3f);
		Aim(match, 6, 4);
		Input.Press(KeyCode.Mouse0);
		// Sixty frames of holding should fill the charge bar to about half, and releasing empties
		// it again.
		match.Run(1);
		Assert.InRange(match.hoof.i.fillAmount, 0.49f, 0.51f);
		Input.Release(KeyCode.Mouse0);
		match.Frame();
		Assert.True(match.hoofAnimator.GetBool("Stomp"));
		Assert.Equal(2, match.hoofAnimator.GetFloat("StompSpeed"), 1);
		Assert.Equal(0, match.hoof.i.fillAmount);
		// UntilLanding allows two seconds and then runs one extra frame, so the landing marks
		// exist before the checks.
		UntilLanding(match, 2);
		Vector3 at = match.hoof.printSpawn.transform.position;
		// The print lands 0.05 right of printSpawn and 0.2 below it, while the Quake, parts and
		// Death marks sit 0.2 to its left.
		Assert.Equal(at + new Vector3(0.05f, -0.2f, 0), GameObject.Find("print(Clone)").transform.position);
		foreach(string mark in new[] { "Quake", "parts", "Death" }) {
			Assert.Equal(at + new Vector3(-0.2f, 0, 0), GameObject.Find(mark + "(Clone)").transform.position);
		}
		// Exactly one of the two stomp sounds may exist, and the XOR fails if both or neither
		// spawned.
		Assert.True(GameObject.Find("stomp1(Clone)") != null ^ GameObject.Find("stomp2(Clone)") != null);
		Assert.Equal(match.hoof.transform.position.x, GameObject.Find("SmallShadow").transform.position.x);
		// Swing takes the camera's vertical range over the ten frames after landing, which
		// measures the shake.
		Assert.InRange(Swing(match, match.multipleCamera.transform), 1.2f, 1.8f);
		SpriteRenderer print = GameObject.Find("print(Clone)").GetComponent<SpriteRenderer>();
		match.Run(2);
		// Two seconds on, the print is partly faded, and 3.5 s after that it is gone.
		Assert.InRange(print.color.a, 0.1f, 0.9f);
		match.Run(3.5f);
		Assert.Null(GameObject.Find("print(Clone)"));
	}

	[Fact]
	public void TheHoofFollowsTheMouseFastAndSlowerWhileCharging() {
		Match match = NewMatch();
		match.Run(3.3f);
		Aim(match, 200, 8);
		match.Run(1);
		float x = match.hoof.transform.position.x;
		match.Run(0.5f);
		float fast = match.hoof.transform.position.x - x;
		Input.Press(KeyCode.Mouse0);
		match.Run(0.5f);
		x = match.hoof.transform.position.x;
		match.Run(0.5f);
		// The upper bounds are 10.4 and 6.4 units a second over half a second, that is 5.2 and
		// 3.2. A target at x = 200 keeps the hoof moving the whole time.
		Assert.InRange(fast, 5f, 10.4f * 0.5f);
		Assert.InRange(match.hoof.transform.position.x - x, 3f, 6.4f * 0.5f);
	}

	[Fact]
	public void NoStompInTheFirstThreePointTwoSecondsWhilePausedOrAfterTheGiantLost() {
		Match match = NewMatch();
		match.Run(1);
		Input.Press(KeyCode.Mouse0);
		match.Run(1);
		// Tap runs one more frame with the button already held before the release.
		Tap(KeyCode.Mouse0, match.Frame);
		Input.Release(KeyCode.Mouse0);
		match.Frame();
		Assert.False(match.hoofAnimator.GetBool("Stomp"));
		Assert.Equal(0, match.hoof.i.fillAmount);
		match.Run(1.5f);
		Tap(KeyCode.Escape, match.Frame);
		Assert.True(SpawnController.paused);
		Tap(KeyCode.Mouse0, match.Frame);
		match.Frame();
		Assert.False(match.hoofAnimator.GetBool("Stomp"));
		Tap(KeyCode.Escape, match.Frame);
		match.hoof.GiantLose();
		Tap(KeyCode.Mouse0, match.Frame);
		match.Frame();
		Assert.False(match.hoofAnimator.GetBool("Stomp"));
	}

	[Fact]
	public void TheComputerMovesOverAPlayerAndStompsOnIt() {
		Match match = NewMatch(cpu: true);
		match.Run(3.3f);
		UntilLanding(match, 8);
		Vector3 target = GameObject.Find("FollowVelve").transform.position;
		Assert.True(Vector3.Distance(target, GameObject.Find("Death(Clone)").transform.position) < 1);
	}

	[Fact]
	public void TheComputerHoldsBackWhileItWaitsAndStompsAgainAfterEachLanding() {
		Match match = NewMatch(cpu: true);
		match.Run(3.3f);
		UntilLanding(match, 8);
		// A wait of 4 s holds the computer back, and 230 frames, about 3.83 s, stay inside it. A
		// stomp must still follow within eight seconds.
		match.hoof.wait = 4;
		for(int frame = 0; frame < 230; frame++) {
			match.Frame();
			Assert.NotEqual("Stomp", match.hoofAnimator.state);
		}
		UntilLanding(match, 8);
	}
}
