/*
 * Runs the third player character: it moves with the "Horizontal3"/"Vertical3" axes, sprints on
 * Keypad Enter, escapes Quake falls with alternating Keypad 4 and Keypad 6, shows stamina on
 * "p3stamina" and draws lives from SpawnController.slives. All visual changes go to the velve
 * object's Animator and SpriteRenderer, which Start fetches along with the scene references that
 * Update and the triggers need. Death sets a countdown that calls RespawnSheep and destroys this
 * object. Update also pans CameraScript.pos near view edges and keeps the position inside fixed
 * and scene-marker limits.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mover3Script : MonoBehaviour
{
    private GameObject cameraObject;
    private Camera cam;
    private CameraScript cs;
    /// <summary>
    /// Base speed in units per second; sprint uses 1.6 times this.
    /// </summary>
    public float moveSpeed;
    private float actualMoveSpeed = 0;
    private Vector2 input;
    /// <summary>
    /// Must be set in the inspector, since Start reads its Animator and SpriteRenderer.
    /// </summary>
    public GameObject velve;
    private SpriteRenderer sr;
    private Animator a;
    private Image i;

    //adjusting bounds for smaller resolutions
    private GameObject tlBounds;
    /// <summary>
    /// The clamps use brBounds x as the right edge and y as the bottom edge, tlBounds x as the left
    /// edge and y as the top edge.
    /// </summary>
    private GameObject brBounds;

    private GameObject fVelve; //to follow velve
    private GameObject fOley; //to follow velve
    private GameObject fSheep; //to follow velve
    /// <summary>
    /// Cleared by a Quake hit and restored once fallTicks reaches 0 and the animator has left
    /// "velvestay".
    /// </summary>
    private bool canMove = true;
    /// <summary>
    /// Alternating keypad presses still needed to end a fall; reset to 8 on every frame with
    /// movement enabled.
    /// </summary>
    private int fallTicks = 8;

    private Vector3 circlePos;
    private Vector3 fallDirection;
    private float fallSpeed;
    /// <summary>
    /// At most 1 after a pickup; the drain may leave it a little below 0, which disables sprint.
    /// </summary>
    private float sprintEnergy = 1;
    private bool sprint;
    /// <summary>
    /// Counts down only in the dead branch; reaching 0 starts the 0.13 s blink.
    /// </summary>
    private float dyingTimer = 2.4f;
    /// <summary>
    /// Seconds until respawn after death; set to 20000 when lives reach 0.
    /// </summary>
    private float reviveTimer = 4;
    /// <summary>
    /// Seconds of protection after spawning, during which Death and Quake triggers are ignored.
    /// </summary>
    private float invincibleTimer = 3;
    private float flashTimer = 0.2f;
    private bool dead = false;
    /// <summary>
    /// Which keypad key was pressed last, so presses must alternate.
    /// </summary>
    private bool left = false;
    public GameObject deadSound;
    public GameObject powerSound;

    // Start is called before the first frame update
    void Start()
    {
        tlBounds = GameObject.Find("lCameraBounds");
        brBounds = GameObject.Find("rCameraBounds");
        // FollowSheep is used without a check below, so it must exist; the other two markers are
        // optional and stay null if absent.
        fSheep = GameObject.Find("FollowSheep");
        if (GameObject.Find("FollowOley") != null)
        {
            fOley = GameObject.Find("FollowOley");
        }
        if (GameObject.Find("FollowVelve") != null)
        {
            fVelve = GameObject.Find("FollowVelve");
        }
        // Makes the FollowSheep marker follow this character.
        fSheep.GetComponent<FollowVelve>().velve = gameObject;
        i = GameObject.Find("p3stamina").GetComponent<Image>();
        cameraObject = GameObject.Find("Main Camera");
        cam = cameraObject.GetComponent<Camera>();
        cs = cameraObject.GetComponent<CameraScript>();
        a = velve.GetComponent<Animator>();
        sr = velve.GetComponent<SpriteRenderer>();
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Ring"))
        {
            // Exiting a Ring trigger resets its RoyaleCircle.
            other.GetComponent<RoyaleCircle>().ResetCircle();
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Death") && invincibleTimer <= 0)
        {
            // Lives drop only on the first Death hit; repeat hits only set the dead flag and
            // animator again.
            if (!dead)
            {
                GameObject.Find("Hoof").GetComponent<Hoofscript>().wait = 5.5f;
                GameObject.Find("royalecircles (1)").GetComponent<RoyaleCircle>().ResetCircle();
                Instantiate(deadSound, transform.position, Quaternion.identity);
                GameObject.Find("SpawnController").GetComponent<SpawnController>().slives -= 1;

                // Zero lives: reparent under "huh", push both timers to 20000 s and destroy the
                // FollowSheep marker.
                if (GameObject.Find("SpawnController").GetComponent<SpawnController>().slives <= 0)
                {
                    transform.parent = GameObject.Find("huh").transform;
                    dyingTimer = 20000;
                    reviveTimer = 20000;
                    Destroy(GameObject.Find("FollowSheep"));
                }
                
            }
            dead = true;
            a.SetBool("Dead", true);
        }
        if (other.gameObject.CompareTag("Power"))
        {
            // Adds 0.3 and caps at 1: 0.9 becomes 1.2, then 1.
            sprintEnergy += 0.3f;
            Instantiate(powerSound, transform.position, Quaternion.identity);
            if (sprintEnergy >= 1)
            {
                sprintEnergy = 1;
            }
            Destroy(other.gameObject);
        }
        if (other.gameObject.CompareTag("Quake") && !dead && invincibleTimer <= 0)
        {
            // Redo replays the fall if the struggle state is playing; Update clears it during the
            // fall-side animation.
            if (a.GetCurrentAnimatorStateInfo(0).IsName("velvetfallstruggle"))
            {
                a.SetBool("Redo", true);
            }
            circlePos = other.transform.position;
            // The push points away from the Quake centre; a zero vector stays zero and gives no
            // push.
            fallDirection = transform.position - circlePos;
            fallDirection.Normalize();
            canMove = false;
            a.SetBool("Fall", true);
            fallSpeed = Vector3.Distance(transform.position, circlePos);
            // The slide speed Update uses is 12 units per second, whatever the distance.
            fallSpeed = 12;
            // The sprite turns toward the circle; "dir" is false when the circle lies to the
            // right.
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
            float olivePos = 0;
            float oleyPos = 0;
            float sheepPos = 0;

            // Markers that are missing keep a y of 0 in the comparison.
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
            // Sheep is highest gets order 1, lowest gets 3, between gets 2. Example: Velve 4, Oley
            // 0, Sheep 1 gives order 2.
            if (Mathf.Max(olivePos, oleyPos, sheepPos) == sheepPos)
            {
                sr.sortingOrder = 1;
            }
            else if (Mathf.Min(olivePos, oleyPos, sheepPos) == sheepPos)
            {
                sr.sortingOrder = 3;
            }
            else
            {
                sr.sortingOrder = 2;
            }
            if (invincibleTimer > 0)
            {
                // The first toggle comes after 0.2 s and later ones every 0.13 s; when the timer
                // ends the sprite is forced visible.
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
            if (!SpawnController.paused)
            {
                // Keypad 6 must come first since left starts false; repeated presses of one key
                // count once, so escaping takes 8 alternating presses.
                if (Input.GetKeyDown(KeyCode.Keypad4) && left)
                {
                    fallTicks -= 1;
                    left = false;
                }
                if (Input.GetKeyDown(KeyCode.Keypad6) && !left)
                {
                    fallTicks -= 1;
                    left = true;
                }
            }
            
            if (fallTicks <= 0)
            {
                // Falling stops here, but movement waits until the animator is out of "velvestay".
                a.SetBool("Fall", false);
                if (canMove == false)
                {
                    //still falls even when move is reenabled for some reason, so this is just a fix
                    if(!a.GetCurrentAnimatorStateInfo(0).IsName("velvestay"))
                    {
                        canMove = true;
                    }
                }
            }
            // Viewport coordinates run from 0 to 1 across the view and drive the camera-edge
            // checks.
            Vector3 playerOnScreen = cam.WorldToScreenPoint(transform.position);
            playerOnScreen = cam.ScreenToViewportPoint(playerOnScreen);
            if (canMove)
            {
                if (sprintEnergy > 0)
                {
                    // Keypad Enter sprints at 1.6 times speed and animation rate while energy is
                    // above 0.
                    if (Input.GetKey(KeyCode.KeypadEnter))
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
                input = new Vector2(Input.GetAxisRaw("Horizontal3"), Input.GetAxisRaw("Vertical3"));
                if (sprint && input != Vector2.zero)
                {
                    // The drain is 0.3 per second only while moving and sprinting: a full bar
                    // gives about 3.3 s.
                    sprintEnergy -= Time.deltaTime * 0.3f;
                }
                if (!SpawnController.paused)
                {
                    // Facing changes only on full axis values; idle keeps it.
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
                // Zero input makes walking and camera pans do nothing while falling.
                input = Vector2.zero;
                if (a.GetCurrentAnimatorStateInfo(0).IsName("velvefallside") || a.GetCurrentAnimatorStateInfo(0).IsName("velvefallotherside"))
                {
                    // Character and camera move by the same amount along fallDirection during
                    // either fall-side animation.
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

            // The camera follows by the character's own step when the character is beyond 80% or
            // below 20% of the view and heading that way.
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

            // Movement is scaled by frame time and then clamped below.
            transform.Translate(input * actualMoveSpeed * Time.deltaTime);
            // The stamina image shows the current energy.
            i.fillAmount = sprintEnergy/1f;
        }
        else
        {
            // Sorting order 4 puts the dead character in front of the others.
            sr.sortingOrder = 4;
            dyingTimer -= Time.deltaTime;
            reviveTimer -= Time.deltaTime;
            if (reviveTimer <= 0)
            {
                // RespawnSheep runs first, then this object is destroyed and its updates stop.
                GameObject.Find("SpawnController").GetComponent<SpawnController>().RespawnSheep();
                Destroy(gameObject);
            }
        }

        // Fixed limits first, then the scene markers, which win where they are tighter.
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
            // The blink fires only after death, because alive the timer stays at 2.4.
            if (dyingTimer <= 0)
            {
                dyingTimer = 0.13f;
                sr.enabled = !sr.enabled;
            }
        // z is forced to 0 every frame, including while dead.
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);


    }
}
