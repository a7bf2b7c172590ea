/*
 * Builds the match scene in code and steps it. Make creates the named scene objects, and Effect,
 * Print and Mover build templates that Engine.Prefab then takes out of the scene so they never run
 * or get found. Build wires those objects and templates into the hoof, spawn controller and ring
 * scripts and returns them in one Match. Build calls Engine.Reset, which empties the scene and
 * input but not static settings, so those must be set first. Frame then steps the engine and
 * drives the hoof's animator by hand.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part for the match scene "benis": its objects and prefabs, joined as the scene
/// holds them, and the hoof's animator controller.
/// </summary>
public class Match {

	public SpawnController spawn;
	public Hoofscript hoof;
	public Animator hoofAnimator;
	public MultipleCamera multipleCamera;
	public CameraScript mainCamera;
	public RoyaleCircle ring;
	/// <summary>
	/// Seconds left in the Stomp or Hoofgrounded state; Frame lowers it on every call, including
	/// while raised, and each state change sets it afresh.
	/// </summary>
	float hoofStateTimer;

	/// <summary>
	/// The position is set before the parent, and the parent setter keeps world position, so x and
	/// y are world coordinates even with a parent: printSpawn at (-1, 2.2) under Hoof at (0, 8)
	/// gets a local offset of (-1, -5.8).
	/// </summary>
	public static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, string tag = "Untagged") {
		var g = new GameObject(name);
		g.tag = tag;
		g.transform.position = new Vector3(x, y, 0);
		if(parent != null) {
			g.transform.parent = parent.transform;
		}
		return g;
	}

	/// <summary>
	/// A prefab that removes itself after a while, with a trigger circle where one is given.
	/// </summary>
	public static GameObject Effect(string name, float timer, string tag = "Untagged", float radius = 0) {
		GameObject g = Make(name, tag: tag);
		// The timer lives on the template and goes with each clone, since Instantiate copies
		// component fields.
		g.AddComponent<SelfDestruct>().timer = timer;
		if(radius > 0) {
			g.AddComponent<CircleCollider2D>().radius = radius;
		}
		return Engine.Prefab(g);
	}

	static GameObject Print() {
		GameObject g = Make("print");
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<PrintScript>();
		return Engine.Prefab(g);
	}

	/// <summary>
	/// dynamic lets the three mover types take the same field names without a shared base; a type
	/// lacking one of them fails at run time when that line runs.
	/// </summary>
	static GameObject Mover<T>(string name) where T : MonoBehaviour, new() {
		GameObject root = Make(name);
		root.AddComponent<CircleCollider2D>().radius = 0.4f;
		GameObject velve = Make("velve", 0, 0, root);
		velve.AddComponent<SpriteRenderer>();
		velve.AddComponent<Animator>().state = "velveidle";
		dynamic mover = root.AddComponent<T>();
		mover.moveSpeed = 4f;
		mover.velve = velve;
		mover.deadSound = Effect("deadSound", 1);
		mover.powerSound = Effect("powerSound", 1);
		return Engine.Prefab(root);
	}

	static Image[] Images(params string[] names) {
		return System.Array.ConvertAll(names, n => Make(n).AddComponent<Image>());
	}

	/// <summary>
	/// Builds "benis" for the player count, giant and computer flag that player select left.
	/// </summary>
	public static Match Build() {
		Engine.Reset("benis");
		var m = new Match();
		var followers = new Transform[3];
		string[] names = { "FollowVelve", "FollowOley", "FollowSheep" };
		// Three followers with playerNumber 1 to 3 are made whatever the player count, and all
		// three become camera targets.
		for(int n = 0; n < 3; n++) {
			GameObject f = Make(names[n]);
			f.AddComponent<FollowVelve>().playerNumber = n + 1;
			followers[n] = f.transform;
		}
		GameObject cameras = Make("MultipleCamera");
		cameras.AddComponent<Camera>().orthographicSize = 10;
		m.multipleCamera = cameras.AddComponent<MultipleCamera>();
		m.multipleCamera.targets = new System.Collections.Generic.List<Transform>(followers);
		m.multipleCamera.offset = new Vector3(0, 0, -10);
		GameObject main = Make("Main Camera");
		main.AddComponent<Camera>().orthographicSize = 10;
		m.mainCamera = main.AddComponent<CameraScript>();
		Make("Transition").AddComponent<Animator>();
		Make("lCameraBounds", -30, 16);
		Make("rCameraBounds", 30, -13);
		Images("p1stamina", "p2stamina", "p3stamina");
		Make("huh");

		GameObject hoofObject = Make("Hoof", 0, 8);
		m.hoofAnimator = hoofObject.AddComponent<Animator>();
		// The starting state must be one of the three names Frame tests, or Frame never moves the
		// hoof.
		m.hoofAnimator.state = "Hoofraised";
		m.hoof = hoofObject.AddComponent<Hoofscript>();
		m.hoof.sr = hoofObject.AddComponent<SpriteRenderer>();
		m.hoof.rotatingObject = Make("hoofSprite", 0, 8, hoofObject);
		m.hoof.rotatingObject2 = Make("leg", 0, 8, hoofObject);
		m.hoof.printSpawn = Make("printSpawn", -1, 2.2f, hoofObject);
		m.hoof.i = Make("stompFill").AddComponent<Image>();
		GameObject shadow = Make("SmallShadow", 0, -12);
		m.hoof.shadow = shadow.AddComponent<SpriteRenderer>();
		shadow.AddComponent<SmallShadow>().objectToFollow = hoofObject;
		m.hoof.multC = m.multipleCamera;
		m.hoof.printObject = Print();
		m.hoof.printObjectTian = Print();
		// Quake lives 0.1 s and carries a trigger circle of radius 2.5 under the tag Quake.
		m.hoof.circleObject = Effect("Quake", 0.1f, "Quake", 2.5f);
		m.hoof.partObject = Effect("parts", 1);
		m.hoof.deathObject = Effect("Death", 0.1f, "Death", 1);
		m.hoof.deathObjectTian = Effect("DeathTian", 0.1f, "Death", 1);
		m.hoof.soundObject = Effect("stomp1", 1);
		m.hoof.soundObject2 = Effect("stomp2", 1);
		m.hoof.tianHoof = new Sprite();
		m.hoof.tianShade = new Sprite();

		GameObject circle = Make("royalecircles (1)", tag: "Ring");
		circle.AddComponent<CircleCollider2D>();
		m.ring = circle.AddComponent<RoyaleCircle>();
		GameObject spawner = Make("SpawnController");
		m.spawn = spawner.AddComponent<SpawnController>();
		m.spawn.mover = Mover<MoverScript>("Velve");
		m.spawn.oMover = Mover<Mover2Script>("Oley");
		m.spawn.sMover = Mover<Mover3Script>("Sheep");
		m.spawn.smallParts = Effect("smallParts", 1);
		GameObject power = Make("Power", tag: "Power");
		power.AddComponent<CircleCollider2D>();
		m.spawn.elec = Engine.Prefab(power);
		m.spawn.p2GUI = Make("p2GUI");
		m.spawn.p3GUI = Make("p3GUI");
		m.spawn.p2GUI.SetActive(false);
		m.spawn.p3GUI.SetActive(false);
		m.spawn.pauseObject = Make("pauseObject");
		m.spawn.pauseObject.SetActive(false);
		Image[] lives = Images("life1", "life2", "life3", "olife1", "olife2", "olife3", "slife1", "slife2", "slife3");
		(m.spawn.life1, m.spawn.life2, m.spawn.life3) = (lives[0], lives[1], lives[2]);
		(m.spawn.olife1, m.spawn.olife2, m.spawn.olife3) = (lives[3], lives[4], lives[5]);
		(m.spawn.slife1, m.spawn.slife2, m.spawn.slife3) = (lives[6], lives[7], lives[8]);
		m.spawn.scoreText = Make("scoreText").AddComponent<TextMeshProUGUI>();
		m.spawn.tickText = Make("tickText").AddComponent<TextMeshProUGUI>();

		m.ring.sc = m.spawn;
		return m;
	}

	/// <summary>
	/// One 1/60 s frame, then the hoof's controller: Stomp plays faster with more StompSpeed, the
	/// hoof stays grounded for a moment and rises again.
	/// </summary>
	public void Frame() {
		// Engine.Frame sets Time.deltaTime to 1/60 times timeScale and runs the scripts first, so
		// the timer counts scaled time and a Stomp set during this frame's Update is seen below in
		// the same call.
		Engine.Frame(1 / 60f);
		hoofStateTimer -= Time.deltaTime;
		if(hoofAnimator.state == "Hoofraised" && hoofAnimator.GetBool("Stomp")) {
			hoofAnimator.state = "Stomp";
			// Stomp lasts 2.5 / StompSpeed seconds: a StompSpeed of 2 gives 1.25 s, 75 frames at
			// timeScale 1.
			hoofStateTimer = 2.5f / hoofAnimator.GetFloat("StompSpeed");
		}
		else if(hoofAnimator.state == "Stomp" && hoofStateTimer <= 0) {
			hoofAnimator.state = "Hoofgrounded";
			// Grounded for 0.3 s, 18 frames at timeScale 1.
			hoofStateTimer = 0.3f;
		}
		else if(hoofAnimator.state == "Hoofgrounded" && hoofStateTimer <= 0) {
			// No timer is set here; if Stomp is still true, the next Frame starts a new stomp at
			// once.
			hoofAnimator.state = "Hoofraised";
		}
	}
}
