/*
 * Moves a keyboard-driven player character and runs its sprint, fall and death states, with every
 * sprite and animation change made on the separate velve object. Start looks up scene objects by
 * name, so it must run before Update or the trigger handlers use them. Trigger entries change
 * shared state: Death lowers SpawnController.olives and starts a countdown that ends in
 * RespawnOley and destruction of this object, Power refills sprint energy, and Quake knocks the
 * character outward until the player alternates the arrow keys enough times. Each frame Update
 * reads the "Horizontal2"/"Vertical2" axes, pans CameraScript.pos near the view edges and clamps
 * the position to fixed and scene-marker limits.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mover2Script : MonoBehaviour
{
    private GameObject cameraObject;
    private Camera cam;
    private CameraScript cs;
    /// <summary>
    /// Base speed in units per second; sprinting multiplies it by 1.6 into actualMoveSpeed.
    /// </summary>
    public float moveSpeed;
    private float actualMoveSpeed = 0; //actual move speed after sprint
    private Vector2 input;
    /// <summary>
    /// Must be assigned in the inspector: Start takes the Animator and SpriteRenderer from this
    /// object, so facing, blinking and layer order all act on it rather than on this transform.
    /// </summary>
    public GameObject velve;
    private SpriteRenderer sr;
    private Animator a;
    private Image i; //stamina filler

    //adjusting bounds for smaller resolutions
    private GameObject tlBounds;
    /// <summary>
    /// From the clamps in Update: brBounds x is the right limit and its y the bottom limit,
    /// tlBounds x the left limit and its y the top limit.
    /// </summary>
    private GameObject brBounds;

    private GameObject fVelve; //to follow velve
    private GameObject fOley; //to follow velve
    private GameObject fSheep; //to follow velve
    /// <summary>
    /// False while a Quake fall is in progress; it blocks input and sprinting until the escape
    /// presses are done.
    /// </summary>
    private bool canMove = true;
    /// <summary>
    /// Escape presses still needed to end a fall. Update resets it to 8 on every frame the
    /// character can move, so each new fall needs all 8.
    /// </summary>
    private int fallTicks = 8;

    /// <summary>
    /// Centre of the last Quake trigger; it only sets fallDirection and the facing.
    /// </summary>
    private Vector3 circlePos;
    private Vector3 fallDirection;
    private float fallSpeed;
    /// <summary>
    /// Kept at most 1 by the Power pickup. The drain can push it slightly below 0, after which
    /// sprinting is refused until a pickup adds energy.
    /// </summary>
    private float sprintEnergy = 1;
    private bool sprint;
    /// <summary>
    /// Only counts down while dead; once it reaches 0 the sprite starts blinking, so blinking
    /// begins 2.4 s after death.
    /// </summary>
    private float dyingTimer = 2.4f;
    /// <summary>
    /// Seconds from death to respawn. When lives run out both timers are set to 20000 seconds,
    /// which pushes respawn and blinking that far out.
    /// </summary>
    private float reviveTimer = 4;
    /// <summary>
    /// Spawn protection: Death and Quake triggers are ignored while this is above 0.
    /// </summary>
    private float invincibleTimer = 3;
    private float flashTimer = 0.2f;
    private bool dead = false;
    /// <summary>
    /// Records which arrow was pressed last, so the next escape press must be the other arrow.
    /// </summary>
    private bool left = false; //moves left
    public GameObject deadSound;
    public GameObject powerSound;
    // Start is called before the first frame update
    void Start()
    {
        //camera bounds for adjusting screen/resolution
        tlBounds = GameObject.Find("lCameraBounds");
        brBounds = GameObject.Find("rCameraBounds");
        // FollowOley is required, since it is used without a check below; FollowVelve and
        // FollowSheep may be absent, leaving their fields null.
        fOley = GameObject.Find("FollowOley");
        if (GameObject.Find("FollowVelve") != null)
        {
            fVelve = GameObject.Find("FollowVelve");
        }
        if (GameObject.Find("FollowSheep") != null)
        {
            fSheep = GameObject.Find("FollowSheep");
        }
        // Points the FollowOley marker's FollowVelve component at this object, so the marker
        // tracks this character.
        fOley.GetComponent<FollowVelve>().velve = gameObject;
        i = GameObject.Find("p2stamina").GetComponent<Image>();
        cameraObject = GameObject.Find("Main Camera");
        cam = cameraObject.GetComponent<Camera>();
        cs = cameraObject.GetComponent<CameraScript>();
        // These lookups depend on velve being set; a missing object or component here makes every
        // later use throw.
        a = velve.GetComponent<Animator>();
        sr = velve.GetComponent<SpriteRenderer>();
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Ring"))
        {
            // Leaving a Ring trigger resets that trigger's RoyaleCircle.
            other.GetComponent<RoyaleCircle>().ResetCircle();
        }
    }
    void OnTriggerEnter2D(Collider2D other) //detects collision with any objects and lives
    {
        // The !dead guard inside means lives are taken only on the first hit; further Death
        // triggers just set the dead flag again.
        if (other.gameObject.CompareTag("Death") && invincibleTimer <= 0)
        {
            if (!dead)
            {
                GameObject.Find("Hoof").GetComponent<Hoofscript>().wait = 5.5f;
                GameObject.Find("royalecircles (1)").GetComponent<RoyaleCircle>().ResetCircle();
                Instantiate(deadSound, transform.position, Quaternion.identity);
                GameObject.Find("SpawnController").GetComponent<SpawnController>().olives -= 1;

                // With no lives left, the object is reparented under "huh", the timers are pushed
                // to 20000 s so no respawn follows, and the FollowOley marker is destroyed.
                if (GameObject.Find("SpawnController").GetComponent<SpawnController>().olives <= 0)
                {
                    transform.parent = GameObject.Find("huh").transform;
                    dyingTimer = 20000;
                    reviveTimer = 20000;
                    Destroy(GameObject.Find("FollowOley"));
                }
                
            }
            dead = true;
            a.SetBool("Dead", true);
        }
        if (other.gameObject.CompareTag("Power"))
        {
            // Each pickup adds 0.3, clamped to 1: 0.85 becomes 1.15, then 1.
            sprintEnergy += 0.3f;
            Instantiate(powerSound, transform.position, Quaternion.identity);
            if (sprintEnergy >= 1)
            {
                sprintEnergy = 1;
            }
            // Destroying the pickup stops it being collected again on a later frame.
            Destroy(other.gameObject);
        }
        if (other.gameObject.CompareTag("Quake") && !dead && invincibleTimer <= 0) //ring minefield effect (this is the same system that makes her fall from pits!)
        {
            // If the character is already in the struggle state, Redo restarts the fall; Update
            // clears it once a fall-side animation plays.
            if (a.GetCurrentAnimatorStateInfo(0).IsName("velvetfallstruggle"))
            {
                a.SetBool("Redo", true);
            }
            circlePos = other.transform.position;
            // The vector points from the circle's centre to the character, so the push is outward;
            // a zero-length vector stays zero after Normalize and gives no push.
            fallDirection = transform.position - circlePos;
            fallDirection.Normalize();
            canMove = false;
            a.SetBool("Fall", true);
            fallSpeed = Vector3.Distance(transform.position, circlePos);
            // Update pushes the character at 12 units per second whatever the distance to the
            // circle.
            fallSpeed = 12;
            // Faces the character toward the circle: a circle to the right sets flipX true and
            // "dir" false.
            if (circlePos.x > transform.position.x)
            {
                a.SetBool("dir", false);
                sr.flipX = true;
            }
            else
            {
                a.SetBool("dir", true);
                sr.flipX = false;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (!dead)
        {
            float olivePos = 0; //olivie position
            float oleyPos = 0;  //olie position
            float sheepPos = 0; //sheep position

            // A missing marker leaves its value at 0, so it still takes part in the comparison
            // below.
            if (fVelve != null)
            {
                olivePos = fVelve.transform.position.y;
            }
            if (fOley != null)
            {
                oleyPos = fOley.transform.position.y;
            }
            if (fSheep != null)
            {
                sheepPos = fSheep.transform.position.y;
            }
            //olie should always be in the middle for them to render in layer order
            if (Mathf.Max(olivePos, oleyPos, sheepPos) == oleyPos)
            {
                sr.sortingOrder = 1;
            }
            else if (Mathf.Min(olivePos, oleyPos, sheepPos) == oleyPos)
            {
                sr.sortingOrder = 3;
            }
            else
            {
                sr.sortingOrder = 2;
            }
            //invincibility
            if (invincibleTimer > 0)
            {
                // The sprite toggles after 0.2 s, then every 0.13 s, until the timer runs out; the
                // else branch then forces it visible.
                invincibleTimer -= Time.deltaTime;
                flashTimer -= Time.deltaTime;
                if (flashTimer <= 0)
                {
                    sr.enabled = !sr.enabled;
                    flashTimer = 0.13f;
                }
            }
            else
            {
                invincibleTimer = 0;
                sr.enabled = true;
            }
            //fake falling effect

            if (!SpawnController.paused) 
            {
                // Right must come first because left starts false; pressing the same arrow twice
                // counts only once. Eight alternating presses bring fallTicks from 8 to 0.
                if (Input.GetKeyDown(KeyCode.LeftArrow) && left)
                {
                    fallTicks -= 1;
                    left = false;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow) && !left)
                {
                    fallTicks -= 1;
                    left = true;
                }
            }
            
            if (fallTicks <= 0)
            {
                // Movement comes back only after the animator has left "velvestay"; until then
                // canMove stays false.
                a.SetBool("Fall", false);
                if (canMove == false)
                {
                    //still falls even when move is reenabled for some reason, so this is just a fix
                    if (!a.GetCurrentAnimatorStateInfo(0).IsName("velvestay"))
                    {
                        canMove = true;
                    }
                }
            }
            // Converted to viewport space, where 0 to 1 spans the camera view on each axis; the
            // edge checks below use it.
            Vector3 playerOnScreen = cam.WorldToScreenPoint(transform.position);
            playerOnScreen = cam.ScreenToViewportPoint(playerOnScreen);
            if (canMove)
            {
                //sprinting
                if (sprintEnergy > 0)
                {
                    // Right Control sprints at 1.6 times speed and animation rate, only while
                    // energy is above 0.
                    if (Input.GetKey(KeyCode.RightControl))
                    {
                        sprint = true;
                        actualMoveSpeed = moveSpeed * 1.6f;
                        a.speed = 1.6f;
                    }
                    else
                    {
                        sprint = false;
                        a.speed = 1;
                        actualMoveSpeed = moveSpeed;
                    }
                }
                else
                {
                    sprint = false;
                    a.speed = 1;
                    actualMoveSpeed = moveSpeed;
                }

                fallTicks = 8;
                input = new Vector2(Input.GetAxisRaw("Horizontal2"), Input.GetAxisRaw("Vertical2"));
                if (sprint && input != Vector2.zero) //sprint loses energy the more its used
                {
                    // Energy drains 0.3 per second only while sprinting and moving, so a full bar
                    // lasts about 3.3 s; nothing here refills it except pickups.
                    sprintEnergy -= Time.deltaTime * 0.3f;
                }
                if (!SpawnController.paused)
                {
                    // Only a full axis value changes facing; zero input keeps the last facing.
                    if (input.x >= 1)
                    {
                        sr.flipX = true;
                    }
                    if (input.x <= -1)
                    {
                        sr.flipX = false;
                    }
                }
            }
            else
            {
                sprint = false;
                a.speed = 1;
                // Zero input makes the walk, the camera pans and the Translate below do nothing
                // during a fall.
                input = Vector2.zero;
                //so she falls in the right direction
                if (a.GetCurrentAnimatorStateInfo(0).IsName("velvefallside") || a.GetCurrentAnimatorStateInfo(0).IsName("velvefallotherside"))
                {
                    // The camera position gets the same step as the character, so the camera keeps
                    // pace during the slide.
                    transform.Translate(fallDirection * Time.deltaTime * fallSpeed);
                    cs.pos += fallDirection * Time.deltaTime * fallSpeed;
                    a.SetBool("Redo", false);
                }
            }
            if (!SpawnController.paused)
            {
                if (input == Vector2.zero)
                {
                    a.SetBool("Moving", false);
                }
                else
                {
                    a.SetBool("Moving", true);
                }
            }

            //moves camera when at bounds
            if (input.x >= 1 && playerOnScreen.x > 0.8)
            {
                cs.pos += new Vector3(input.x, 0, 0) * actualMoveSpeed * Time.deltaTime;
            }
            if (input.x <= -1 && playerOnScreen.x < 0.2)
            {
                cs.pos += new Vector3(input.x, 0, 0) * actualMoveSpeed * Time.deltaTime;
            }
            if (input.y >= 1 && playerOnScreen.y > 0.8)
            {
                cs.pos += new Vector3(0, input.y, 0) * actualMoveSpeed * Time.deltaTime;
            }
            if (input.y <= -1 && playerOnScreen.y < 0.2)
            {
                cs.pos += new Vector3(0, input.y, 0) * actualMoveSpeed * Time.deltaTime;
            }

            // The step is scaled by frame time; the fixed and marker clamps below then pull the
            // result back inside the limits.
            transform.Translate(input * actualMoveSpeed * Time.deltaTime);
            i.fillAmount = sprintEnergy/1f;
        }
        else  //dead, oley respawns
        {
            // Order 4 draws the dead character above the others.
            sr.sortingOrder = 4;
            dyingTimer -= Time.deltaTime;
            reviveTimer -= Time.deltaTime;
            if (reviveTimer <= 0) //time to respawn!
            {
                // RespawnOley runs before this object is destroyed, so the new character appears
                // as this one goes.
                GameObject.Find("SpawnController").GetComponent<SpawnController>().RespawnOley();
                Destroy(gameObject);
            }
        }

        // The fixed arena limits apply first, then the scene markers; the marker clamps run last,
        // so where they are tighter they win.
        if (!dead)
        {
            //screen bounds
            if (transform.position.x > 33.4f)
                transform.position = new Vector3(33.4f, transform.position.y, transform.position.z);
            if (transform.position.x < -33.4f)
                transform.position = new Vector3(-33.4f, transform.position.y, transform.position.z);
            if (transform.position.y > 17.5f)
                transform.position = new Vector3(transform.position.x, 17.5f, transform.position.z);
            if (transform.position.y < -14.6f)
                transform.position = new Vector3(transform.position.x, -14.6f, transform.position.z);



            //adjusting for screens using new bounds
            if (transform.position.x > brBounds.transform.position.x)
                transform.position = new Vector3(brBounds.transform.position.x, transform.position.y, transform.position.z);
            if (transform.position.x < tlBounds.transform.position.x)
                transform.position = new Vector3(tlBounds.transform.position.x, transform.position.y, transform.position.z);
            if (transform.position.y > tlBounds.transform.position.y)
                transform.position = new Vector3(transform.position.x, tlBounds.transform.position.y, transform.position.z);
            if (transform.position.y < brBounds.transform.position.y)
                transform.position = new Vector3(transform.position.x, brBounds.transform.position.y, transform.position.z);
        }
        //death effect
        if (dyingTimer <= 0)
        {
            // While alive this timer never changes from 2.4, so the toggle only fires after death,
            // every 0.13 s.
            dyingTimer = 0.13f;
            sr.enabled = !sr.enabled;
        }
        transform.position = new Vector3(transform.position.x, transform.position.y, 0); //z position should always be 0 (also fixes visual layering issues)
    }
}
