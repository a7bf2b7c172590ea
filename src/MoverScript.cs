/*
 * Drives one player character. Update reads the keyboard axes and moves the transform. When the
 * character nears the edge of the viewport, it also moves the shared CameraScript position.
 * Position is then clamped to fixed limits and to two bound markers. Trigger callbacks change the
 * state: a Death hit after invincibility costs a SpawnController life and switches Update into its
 * dead branch; a Quake hit stops movement and knocks the character away until A and D are
 * alternated enough times; a Power pickup refills sprint energy. While dead, a timer asks
 * SpawnController to respawn and then destroys this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MoverScript : MonoBehaviour {

	GameObject cameraObject;
	private Camera cam;
	private CameraScript cs;
	public float moveSpeed;
	private float actualMoveSpeed;
	private Vector2 input;
	public GameObject velve;
	private SpriteRenderer sr;
	private Animator a;
	/// <summary>
	/// Alternating A/D presses still needed to escape a Quake fall. It is reset to 8 on every frame
	/// the character can move.
	/// </summary>
	private int fallTicks = 8;
	private Image i;
	private bool canMove = true;
	/// <summary>
	/// Sprint stamina in the range 0..1. Sprinting drains it, pickups add 0.3 up to a cap of 1, and
	/// the p1stamina image fill shows it.
	/// </summary>
	private float sprintEnergy = 1;
	private Vector3 circlePos;
	private Vector3 fallDirection;
	private float fallSpeed;
	private bool sprint;
	private bool dead;
	/// <summary>
	/// Once this runs out while dead, the sprite blinks every 0.13 s. On the last life it is set to
	/// 20000, so no blinking happens during play.
	/// </summary>
	private float dyingTimer = 2.4f;
	public GameObject deadSound;
	public GameObject powerSound;
	/// <summary>
	/// Seconds spent dead before respawning. On the last life it becomes 20000, so the respawn is
	/// never reached in play.
	/// </summary>
	private float reviveTimer = 4;
	private GameObject tlBounds;
	private GameObject brBounds;
	/// <summary>
	/// Spawn protection: Death and Quake triggers are ignored until this reaches 0, and the sprite
	/// flickers in the meantime.
	/// </summary>
	private float invincibleTimer = 3;
	private float flashTimer = 0.2f;
	/// <summary>
	/// Records which of A or D must come next to count toward fallTicks. Pressing the same key
	/// twice counts only once.
	/// </summary>
	private bool left;

	private GameObject fVelve;
	private GameObject fOley;
	private GameObject fSheep;

	void Start() {
		
		tlBounds = GameObject.Find("lCameraBounds");
		brBounds = GameObject.Find("rCameraBounds");

		fVelve = GameObject.Find("FollowVelve");
		// The Oley and Sheep followers may be absent. They then stay null, and Update treats their
		// y as 0.
		if(GameObject.Find("FollowOley") != null) {
			fOley = GameObject.Find("FollowOley");
		}
		if(GameObject.Find("FollowSheep") != null) {
			fSheep = GameObject.Find("FollowSheep");
		}
		fVelve.GetComponent<FollowVelve>().velve = gameObject;


		i = GameObject.Find("p1stamina").GetComponent<Image>();

		cameraObject = GameObject.Find("Main Camera");
		cam = cameraObject.GetComponent<Camera>();
		cs = cameraObject.GetComponent<CameraScript>();
		a = velve.GetComponent<Animator>();
		sr = velve.GetComponent<SpriteRenderer>();
		

	}

	/// <summary>
	/// Leaving a Ring trigger stops that circle from shrinking. RoyaleCircle then regrows it and
	/// moves it elsewhere.
	/// </summary>
	void OnTriggerExit2D(Collider2D other) {
		if(other.gameObject.CompareTag("Ring")) {
			other.GetComponent<RoyaleCircle>().ResetCircle();
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(other.gameObject.CompareTag("Death")) {
			if(invincibleTimer <= 0) {
				// Life loss and its side effects run only on the first Death hit. Later hits while
				// dead only set the Dead flags again.
				if(!dead) {
					GameObject.Find("Hoof").GetComponent<Hoofscript>().wait = 5.5f;
					GameObject.Find("royalecircles (1)").GetComponent<RoyaleCircle>().ResetCircle();
					Instantiate(deadSound, transform.position, Quaternion.identity);
					GameObject.Find("SpawnController").GetComponent<SpawnController>().lives -= 1;
					// On the last life the body is reparented under huh, and both timers become
					// huge so it neither blinks nor respawns. FollowVelve is destroyed.
					if(GameObject.Find("SpawnController").GetComponent<SpawnController>().lives <= 0) {
						transform.parent = GameObject.Find("huh").transform;
						dyingTimer = 20000;
						reviveTimer = 20000;
						Destroy(GameObject.Find("FollowVelve"));
					}
				}
				dead = true;
				a.SetBool("Dead", true);
			}	
		}
		if(other.gameObject.CompareTag("Power")) {
			sprintEnergy += 0.3f;
			Instantiate(powerSound, transform.position, Quaternion.identity);
			// Example: energy of 0.8 plus 0.3 gives 1.1, which is capped to 1.
			if(sprintEnergy >= 1) {
				sprintEnergy = 1;
			}
			Destroy(other.gameObject);
		}
		if(other.gameObject.CompareTag("Quake")) {
			if(!dead) {
				if(invincibleTimer <= 0) {
					// When a struggle animation is already playing, Redo is set. Update clears
					// Redo once a side-fall state plays.
					if(a.GetCurrentAnimatorStateInfo(0).IsName("velvetfallstruggle")) {
						a.SetBool("Redo", true);
					}
					circlePos = other.transform.position;
					// The knock-back points away from the quake centre. It is normalized so that
					// fallSpeed alone sets its speed.
					fallDirection = transform.position - circlePos;
					fallDirection.Normalize();
					canMove = false;
					a.SetBool("Fall", true);
					fallSpeed = Vector3.Distance(transform.position, circlePos);
					fallSpeed = 12;
					// Faces the character toward the quake centre. flipX true faces right,
					// matching the movement code below.
					if(circlePos.x > transform.position.x) {
						a.SetBool("dir", false);
						sr.flipX = true;
					}
					else {
						a.SetBool("dir", true);
						sr.flipX = false;
					}
					
				}
				

			}
		}

				
	}
	
	void Update() {

		if(!dead) {
			float fVelveY = 0;
			float fOleyY = 0;
			float fSheepY = 0;
			if(fVelve != null) {
				fVelveY = fVelve.transform.position.y;
			}
			if(fOley != null) {
				fOleyY = fOley.transform.position.y;
			}
			if(fSheep != null) {
				fSheepY = fSheep.transform.position.y;
			}
			

			// Draw order comes from the followers' y values: the highest y gets order 1, the
			// lowest gets 3, and anything else gets 2. Missing followers count as 0, and a tie
			// with the maximum takes the first branch.
			if(Mathf.Max(fVelveY,fOleyY,fSheepY) == fVelveY) {
				sr.sortingOrder = 1;
			}
			else if (Mathf.Min(fVelveY,fOleyY,fSheepY) == fVelveY) {
				sr.sortingOrder = 3;
			}
			else {
				sr.sortingOrder = 2;
			}


			if(invincibleTimer > 0) {
				invincibleTimer -= Time.deltaTime;
				flashTimer -= Time.deltaTime;
				// Toggles visibility every 0.13 s, with the first toggle after 0.2 s. When
				// invincibility ends, the sprite is forced visible.
				if(flashTimer <= 0) {
					sr.enabled = !sr.enabled;
					flashTimer = 0.13f;
				}
			}
			else {
				invincibleTimer = 0; 
				sr.enabled = true;
			}
			// Each press of the key opposite to the last one counts one tick, and 8 ticks end the
			// fall. Keys are ignored while paused.
			if(!SpawnController.paused) {
				if(Input.GetKeyDown(KeyCode.A)) {
					if(left) {
						fallTicks -= 1;
						left = false;
					}
				}
				
				
				if(Input.GetKeyDown(KeyCode.D)) {
					
					if(!left) {
						fallTicks -= 1;
						left = true;
					}

				}
			}   
			// Control returns only once the animator is in a state other than velvestay.
			if(fallTicks <= 0) {
				a.SetBool("Fall", false);
				if(!canMove) {
					if(!a.GetCurrentAnimatorStateInfo(0).IsName("velvestay")) {
						canMove = true;
					}
				}
			}
			// Converts the position to viewport coordinates (0..1 across the view) for the 0.2/0.8
			// edge margins below.
			Vector3 playerOnScreen = cam.WorldToScreenPoint(transform.position);
			playerOnScreen = cam.ScreenToViewportPoint(playerOnScreen);
			if(canMove) {
				// While Shift is held and energy remains, both movement speed and animation speed
				// are multiplied by 1.6.
				if(sprintEnergy > 0) {
					if(Input.GetKey(KeyCode.LeftShift)) {
						sprint = true;
						actualMoveSpeed = moveSpeed * 1.6f;
						a.speed = 1.6f;
					}
					else {
						sprint = false;
						a.speed = 1;
						actualMoveSpeed = moveSpeed;
					}
				}
				else {
					sprint = false;
					a.speed = 1;
					actualMoveSpeed = moveSpeed;
				}
				// Keeps the escape counter full while the character is free, so each new fall
				// needs 8 presses.
				fallTicks = 8;
				input = new Vector2(Input.GetAxisRaw("Horizontal"),Input.GetAxisRaw("Vertical"));
				if((sprint)&&(input != Vector2.zero)) {
					// Drains 0.3 per second, but only while actually moving. From full, about 3.3
					// s of sprinting empties it.
					sprintEnergy -= Time.deltaTime * 0.3f;
				}
				if(!SpawnController.paused) {
					// On a keyboard, GetAxisRaw gives -1, 0 or 1, so these tests only match full
					// presses.
					if(input.x >= 1) {
						sr.flipX = true;
					}
					if(input.x <= -1) {
						sr.flipX = false;
					}
				}
			}
			else {
				sprint = false;
				a.speed = 1;
				input = Vector2.zero;
				// While knocked down, the body slides along fallDirection only during the two
				// side-fall states. The camera pos moves by the same step.
				if((a.GetCurrentAnimatorStateInfo(0).IsName("velvefallside"))||(a.GetCurrentAnimatorStateInfo(0).IsName("velvefallotherside"))) {
					transform.Translate(fallDirection * Time.deltaTime * fallSpeed);
					cs.pos += fallDirection * Time.deltaTime * fallSpeed;
					a.SetBool("Redo", false);
				}
			}
			if(!SpawnController.paused) {
				if(input == Vector2.zero) {
					a.SetBool("Moving", false);
					
				}
				else {
					a.SetBool("Moving", true);
					
				}
			}
			
				

			// Inside the outer 20% of the view, the same step as the player's move is added to the
			// CameraScript pos.
			if(input.x >= 1) {

				if(playerOnScreen.x > 0.8f) {
					cs.pos += new Vector3(input.x,0,0) * actualMoveSpeed * Time.deltaTime;
				}
				
			}
			if(input.x <= -1) {
				if(playerOnScreen.x < 0.2f) {
					cs.pos += new Vector3(input.x,0,0) * actualMoveSpeed * Time.deltaTime;
				}
			}
				
				
			
			
			if(input.y >= 1) {

				if(playerOnScreen.y > 0.8f) {
					cs.pos += new Vector3(0,input.y,0) * actualMoveSpeed * Time.deltaTime;
				}
			}
			if(input.y <= -1) {
				if(playerOnScreen.y < 0.2f) {
					cs.pos += new Vector3(0,input.y,0) * actualMoveSpeed * Time.deltaTime;
				}
			}
			
			// input is zero while movement is disabled, so this translate only moves a free
			// character.
			transform.Translate(input * actualMoveSpeed * Time.deltaTime);
			
			i.fillAmount = sprintEnergy / 1f;
		}
		else {

			sr.sortingOrder = 4;

			dyingTimer -= Time.deltaTime;
			reviveTimer -= Time.deltaTime;
			if(reviveTimer <= 0) {
				GameObject.Find("SpawnController").GetComponent<SpawnController>().Respawn();
				Destroy(gameObject);
			}
		}

		if(!dead) {
			// Clamps to fixed world limits first. Then lCameraBounds sets the left and top limits,
			// and rCameraBounds the right and bottom.
			if(transform.position.x > 33.4f) {
				transform.position = new Vector3(33.4f, transform.position.y, transform.position.z);
			}
			if(transform.position.x < -33.4f) {
				transform.position = new Vector3(-33.4f, transform.position.y, transform.position.z);
			}
			if(transform.position.y > 17.5f) {
				transform.position = new Vector3(transform.position.x, 17.5f, transform.position.z);
			}
			if(transform.position.y < -14.6f) {
				transform.position = new Vector3(transform.position.x, -14.6f, transform.position.z);
			}
			if(transform.position.x > brBounds.transform.position.x) {
				transform.position = new Vector3(brBounds.transform.position.x, transform.position.y, transform.position.z);
			}
			if(transform.position.x < tlBounds.transform.position.x) {
				transform.position = new Vector3(tlBounds.transform.position.x, transform.position.y, transform.position.z);
			}
			if(transform.position.y > tlBounds.transform.position.y) {
				transform.position = new Vector3(transform.position.x, tlBounds.transform.position.y, transform.position.z);
			}
			if(transform.position.y < brBounds.transform.position.y) {
				transform.position = new Vector3(transform.position.x, brBounds.transform.position.y, transform.position.z);
			}
		}
		
		// Runs whether alive or dead. After dyingTimer expires, the sprite blinks every 0.13 s
		// until the object is destroyed.
		if(dyingTimer <= 0) {
			dyingTimer = 0.13f;
			sr.enabled = !sr.enabled;
		}
		// Forces z to 0 every frame.
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);
	}
}
