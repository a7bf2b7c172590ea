/*
 * Checks the small players in a running match: spawning with power-ups, movement on each player's
 * own axes and keys, camera bounds, stamina, the spawn blink and draw order, quake falls, and
 * death and lives. Hit drops a copy of a hoof or power-up prefab at a spot and runs one frame. A
 * player's inner velve object is reached through a dynamic lookup. Runs of 3.3 s pass the 3.2 s
 * spawn, and 6.4 s also passes the three seconds in which a new player cannot fall or die.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host;

/// <summary>
/// The small players in "benis": spawning, control, quake falls, death and lives.
/// </summary>
public class PlayerTests {

	static Animator AnimatorOf(GameObject mover) => Velve(mover).GetComponent<Animator>();

	/// <summary>
	/// Reads the velve member of the mover's first MonoBehaviour dynamically, so the same helper
	/// serves every player's script type.
	/// </summary>
	static GameObject Velve(GameObject mover) {
		dynamic script = mover.GetComponent<MonoBehaviour>();
		return script.velve;
	}

	static SpriteRenderer Sprite(GameObject mover) => Velve(mover).GetComponent<SpriteRenderer>();

	/// <summary>
	/// Runs one frame after instantiating, so the players react before the caller checks. The
	/// returned copy lets the caller see whether it was removed.
	/// </summary>
	static GameObject Hit(GameObject prefab, Vector3 at, Match match) {
		GameObject hit = Object.Instantiate(prefab, at, Quaternion.identity);
		match.Frame();
		return hit;
	}

	[Fact]
	public void PlayersSpawnInTheMiddleOfTheViewAfterThreePointTwoSecondsAndPowerUpsFollow() {
		Match match = NewMatch(players: 2);
		// Nothing has spawned by 3.1 s. By 3.25 s both players stand within 10.67 by 6 of the
		// centre.
		match.Run(3.1f);
		Assert.Null(Player("Velve"));
		Assert.Null(GameObject.Find("FollowSheep"));
		match.Run(0.15f);
		foreach(string name in new[] { "Velve", "Oley" }) {
			Vector3 spawn = Player(name).transform.position;
			Assert.InRange(spawn.x, -10.67f, 10.67f);
			Assert.InRange(spawn.y, -6f, 6f);
		}
		Assert.Null(Player("Sheep"));
		Assert.NotNull(GameObject.Find("smallParts(Clone)"));
		Assert.True(match.spawn.p2GUI.activeSelf);
		Assert.False(match.spawn.p3GUI.activeSelf);
		Assert.NotNull(GameObject.Find("FollowOley"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Power"));
		// One power-up exists by 6.05 s and two by 16.05 s, both inside the arena bounds.
		match.Run(2.8f);
		Assert.Single(GameObject.FindGameObjectsWithTag("Power"));
		match.Run(10);
		GameObject[] powers = GameObject.FindGameObjectsWithTag("Power");
		Assert.Equal(2, powers.Length);
		foreach(GameObject power in powers) {
			Assert.InRange(power.transform.position.x, -33f, 33f);
			Assert.InRange(power.transform.position.y, -14.2f, 17.1f);
		}
	}

	[Fact]
	public void EachPlayerWalksAndSprintsOnItsOwnAxesAndKeysAndItsFollowerTracksIt() {
		Match match = NewMatch(players: 3);
		match.Run(3.3f);
		GameObject[] movers = { Player("Velve"), Player("Oley"), Player("Sheep") };
		Vector3[] start = System.Array.ConvertAll(movers, m => m.transform.position);
		// Velve moves on Horizontal, Oley on Vertical2 and Sheep on Horizontal3. LeftShift and
		// RightControl make Velve and Oley sprint.
		Input.SetAxis("Horizontal", 1);
		Input.SetAxis("Vertical2", -1);
		Input.SetAxis("Horizontal3", -1);
		Input.Press(KeyCode.LeftShift);
		Input.Press(KeyCode.RightControl);
		match.Run(1);
		// Sprinting covers 6.4 a second and walking 4 a second. After one second the two sprinters
		// show 0.7 stamina while Sheep still has 1.
		Assert.Equal(start[0].x + 6.4f, movers[0].transform.position.x, 2);
		Assert.Equal(start[1].y - 6.4f, movers[1].transform.position.y, 2);
		Assert.Equal(start[2].x - 4f, movers[2].transform.position.x, 2);
		Assert.True(Sprite(movers[0]).flipX);
		Assert.False(Sprite(movers[2]).flipX);
		Assert.Equal(new[] { 0.7f, 0.7f, 1f }, System.Array.ConvertAll(new[] { "p1stamina", "p2stamina", "p3stamina" }, n => Mathf.RoundToInt(GameObject.Find(n).GetComponent<Image>().fillAmount * 100) / 100f));
		// KeypadEnter makes Sheep sprint: half a second at 6.4 adds 3.2, moving it from -4 to
		// -7.2.
		Input.Press(KeyCode.KeypadEnter);
		match.Run(0.5f);
		Assert.Equal(start[2].x - 7.2f, movers[2].transform.position.x, 2);
		Assert.True(Vector3.Distance(movers[1].transform.position, GameObject.Find("FollowOley").transform.position) < 0.2f);
	}

	[Fact]
	public void APlayerStopsAtTheCameraBoundsAndPushesTheCameraOnlyNearTheEdge() {
		Match match = NewMatch();
		match.Run(3.3f);
		GameObject velve = Player("Velve");
		velve.transform.position = Vector3.zero;
		Input.SetAxis("Horizontal", 1);
		match.Run(0.5f);
		// Near the centre the camera stays still. From x = 25 the player stops at 30, and the
		// camera has been pushed to about 8.
		Assert.Equal(Vector3.zero, match.mainCamera.pos);
		velve.transform.position = new Vector3(25, 0, 0);
		match.Run(2);
		Assert.Equal(30, velve.transform.position.x);
		Assert.Equal(8, match.mainCamera.pos.x, 1);
	}

	[Fact]
	public void StaminaRunsOutAndEachPowerUpGivesBackPointThreeUpToOne() {
		Match match = NewMatch();
		match.Run(3.3f);
		GameObject velve = Player("Velve");
		Image stamina = GameObject.Find("p1stamina").GetComponent<Image>();
		match.spawn.elec.tag = "Untagged";
		Input.SetAxis("Vertical", 1);
		Input.Press(KeyCode.LeftShift);
		for(int i = 0; i < 4; i++) {
			velve.transform.position = Vector3.zero;
			match.Run(1);
		}
		velve.transform.position = Vector3.zero;
		match.Run(0.5f);
		// After four seconds of sprinting, half a second moves Velve only 2, which is walking
		// pace, so stamina is spent.
		Assert.Equal(2, velve.transform.position.y, 1);
		Input.Release(KeyCode.LeftShift);
		Input.SetAxis("Vertical", 0);
		match.spawn.elec.tag = "Power";
		GameObject power = Hit(match.spawn.elec, velve.transform.position, match);
		match.Frame();
		// One power-up gives 0.3 back to the empty bar. Three more would make 1.2, but the bar
		// stops at 1.
		Assert.InRange(stamina.fillAmount, 0.2f, 0.3f);
		// Unity's overloaded == treats a destroyed object as null, so this shows the power-up
		// removed itself.
		Assert.True(power == null);
		Assert.NotNull(GameObject.Find("powerSound(Clone)"));
		for(int i = 0; i < 3; i++) {
			Hit(match.spawn.elec, velve.transform.position, match);
		}
		match.Frame();
		Assert.Equal(1, stamina.fillAmount);
	}

	[Fact]
	public void ANewPlayerBlinksForThreeSecondsAndTheHighestIsDrawnFirst() {
		Match match = NewMatch(players: 3);
		match.Run(3.3f);
		GameObject[] movers = { Player("Velve"), Player("Oley"), Player("Sheep") };
		bool hidden = false;
		// Across 180 frames, three seconds, the sprite must be hidden at least once. It must then
		// stay shown for the next half second.
		for(int frame = 0; frame < 180; frame++) {
			match.Frame();
			hidden |= !Sprite(movers[0]).enabled;
		}
		Assert.True(hidden);
		for(int frame = 0; frame < 30; frame++) {
			match.Frame();
			Assert.True(Sprite(movers[0]).enabled);
		}
		movers[0].transform.position = new Vector3(0, -5, 0);
		movers[1].transform.position = new Vector3(0, 5, 0);
		movers[2].transform.position = new Vector3(0, 0, 0);
		match.Run(0.05f);
		// Velve, lowest at y = -5, gets order 3, Sheep at 0 gets 2 and Oley at 5 gets 1.
		Assert.Equal(new[] { 3, 1, 2 }, System.Array.ConvertAll(movers, m => Sprite(m).sortingOrder));
	}

	[Fact]
	public void AQuakeFellsThePlayerWhoSlidesAwayAndGetsUpAfterEightAlternatingPresses() {
		Match match = NewMatch();
		match.Run(6.4f);
		GameObject velve = Player("Velve");
		Animator animator = AnimatorOf(velve);
		velve.transform.position = Vector3.zero;
		// A quake one unit left of Velve fells it, and the held input does not move it for 0.25 s.
		Hit(match.hoof.circleObject, new Vector3(-1, 0, 0), match);
		Assert.True(animator.GetBool("Fall"));
		Input.SetAxis("Horizontal", 1);
		match.Run(0.25f);
		Assert.Equal(Vector3.zero, velve.transform.position);
		float cameraX = match.mainCamera.pos.x;
		// In velvefallside Velve slides to x = 6 in half a second, away from the quake at -1, and
		// the camera moves the same 6.
		animator.state = "velvefallside";
		match.Run(0.5f);
		Assert.Equal(6, velve.transform.position.x, 2);
		Assert.Equal(cameraX + 6, match.mainCamera.pos.x, 2);
		animator.state = "velvestay";
		// Eight taps alternating D and A lift Velve, with Fall still true before each tap.
		for(int press = 0; press < 8; press++) {
			Assert.True(animator.GetBool("Fall"));
			Tap(press % 2 == 0 ? KeyCode.D : KeyCode.A, match.Frame);
		}
		Assert.False(animator.GetBool("Fall"));
		// Until the animator reaches velveidle, held input leaves Velve at 6. After that it walks
		// past 6.5.
		match.Run(0.25f);
		Assert.Equal(6, velve.transform.position.x, 2);
		animator.state = "velveidle";
		match.Run(0.25f);
		Assert.True(velve.transform.position.x > 6.5f);
	}

	[Fact]
	public void AQuakeInTheFirstThreeSecondsIsIgnoredAndRepeatingOneKeyNeverGetsUp() {
		Match match = NewMatch(players: 3);
		match.Run(3.3f);
		GameObject[] movers = { Player("Oley"), Player("Sheep") };
		// A quake at 3.3 s, just after spawning, does not fell Oley.
		Hit(match.hoof.circleObject, movers[0].transform.position, match);
		Assert.False(AnimatorOf(movers[0]).GetBool("Fall"));
		match.Run(3.1f);
		foreach(GameObject mover in movers) {
			Hit(match.hoof.circleObject, mover.transform.position, match);
		}
		KeyCode[,] keys = { { KeyCode.LeftArrow, KeyCode.RightArrow }, { KeyCode.Keypad4, KeyCode.Keypad6 } };
		// Presses 0 to 7 all use the right key and count as one. Presses 8 to 15 alternate, so
		// press 14 is the eighth alternating press and the first after which Fall is false.
		for(int press = 0; press < 16; press++) {
			int side = press < 8 ? 1 : press % 2;
			Input.Press(keys[0, side]);
			Input.Press(keys[1, side]);
			match.Frame();
			Input.Release(keys[0, side]);
			Input.Release(keys[1, side]);
			Assert.Equal(press < 14, AnimatorOf(movers[0]).GetBool("Fall"));
			Assert.Equal(press < 14, AnimatorOf(movers[1]).GetBool("Fall"));
		}
	}

	[Fact]
	public void DeathCostsALifeStopsTheHoofResetsTheRingAndThePlayerReturnsFiveSecondsLater() {
		Match match = NewMatch();
		match.Run(6.4f);
		GameObject velve = Player("Velve");
		float ringSize = match.ring.transform.localScale.x;
		// Death costs one life, 3 to 2, and sets the hoof wait to 5.5. Within 0.5 s the ring grows
		// and the third life icon turns off.
		Hit(match.hoof.deathObject, velve.transform.position, match);
		Assert.Equal(2, match.spawn.lives);
		Assert.True(AnimatorOf(velve).GetBool("Dead"));
		Assert.Equal(5.5f, match.hoof.wait);
		Assert.NotNull(GameObject.Find("deadSound(Clone)"));
		match.Run(0.5f);
		Assert.True(match.ring.transform.localScale.x > ringSize);
		Assert.False(match.spawn.life3.enabled);
		Assert.True(match.spawn.life2.enabled);
		// The body remains until between 3.9 and 4.1 s, and a new Velve appears elsewhere between
		// 4.9 and 5.1 s.
		match.Run(3.4f);
		Assert.NotNull(Player("Velve"));
		match.Run(0.2f);
		Assert.Null(Player("Velve"));
		match.Run(0.8f);
		Assert.Null(Player("Velve"));
		match.Run(0.2f);
		Assert.NotNull(Player("Velve"));
		Assert.NotEqual(velve.transform.position, Player("Velve").transform.position);
	}

	[Fact]
	public void DeathInTheFirstThreeSecondsOrWhileDeadCostsNothing() {
		Match match = NewMatch(players: 3);
		match.Run(3.3f);
		GameObject sheep = Player("Sheep");
		// At 3.3 s Sheep is still new, so death costs nothing. At 6.4 s it dies, and a second hit
		// 0.2 s later while dead leaves slives at 2.
		Hit(match.hoof.deathObject, sheep.transform.position, match);
		Assert.Equal(3, match.spawn.slives);
		Assert.False(AnimatorOf(sheep).GetBool("Dead"));
		match.Run(3.1f);
		Hit(match.hoof.deathObject, sheep.transform.position, match);
		match.Run(0.2f);
		Hit(match.hoof.deathObject, sheep.transform.position, match);
		Assert.Equal(2, match.spawn.slives);
		Assert.True(AnimatorOf(sheep).GetBool("Dead"));
	}

	[Fact]
	public void OnTheLastLifeTheBodyStaysUnderHuhAndItsFollowerGoes() {
		Match match = NewMatch(players: 2);
		match.Run(6.4f);
		GameObject oley = Player("Oley");
		oley.transform.position = new Vector3(-8, 0, 0);
		Player("Velve").transform.position = new Vector3(8, 0, 0);
		// On the last life Oley's body stays under huh and its follower is removed. Six seconds
		// later the same object is still there instead of a respawn, and Velve keeps 3 lives.
		match.spawn.olives = 1;
		Hit(match.hoof.deathObject, oley.transform.position, match);
		Assert.Equal(0, match.spawn.olives);
		Assert.Same(GameObject.Find("huh").transform, oley.transform.parent);
		Assert.Null(GameObject.Find("FollowOley"));
		match.Run(6);
		Assert.Same(oley, Player("Oley"));
		Assert.False(match.spawn.olife1.enabled);
		Assert.Equal(3, match.spawn.lives);
	}
}
