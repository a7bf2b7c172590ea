/*
 * Drives a giant's hoof that hovers, charges and stomps, either following the mouse or, when the
 * CPU flag was set at start, chasing random entries from the camera's target list. Both branches
 * share one cycle: while the animator plays Hoofraised the charge grows from 1 toward 3, release
 * sets Stomp with that charge as animation speed, and the first Hoofgrounded frame spawns print,
 * circle, particle, death and sound objects and shakes the camera by the saved charge. GiantLose
 * sends either mode into a fast retreat upward.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hoofscript : MonoBehaviour
{
    Vector3 velocity = Vector3.zero;

    GameObject mainCamera;
    Camera mc;
    public Vector3 positionOffset;
    Vector3 mousePos;
    public GameObject rotatingObject;
    public GameObject rotatingObject2;
    private float fastMoveSpeed = 2.6f;
    private float slowMoveSpeed = 1.6f;
    private float actualMoveSpeed;
    private Animator a;
    /// <summary>
    /// Runs from 1 at rest to 3 at full charge; animation speed and the fill bar both derive from
    /// it.
    /// </summary>
    private float stompCharge = 1f;
    /// <summary>
    /// Keeps Stomp true for 0.1 s after release, after which Update clears it.
    /// </summary>
    private float stompDelay;
    /// <summary>
    /// Each grounded frame resets this to 2, and it drops to zero only after about 2 s off the
    /// ground, so each landing fires its effects once.
    /// </summary>
    private float shakeDelay;
    /// <summary>
    /// Charge at release, kept after stompCharge resets to 1 so the landing shake can scale by it.
    /// </summary>
    private float savedCharge;
    public GameObject printObject;
    public GameObject circleObject;
    public GameObject partObject;
    public GameObject deathObject;
    public GameObject printSpawn;
    public GameObject soundObject;
    public GameObject soundObject2;
    public Image i;
    private bool over;
    [Header("Tianhuo")]
    public Sprite tianHoof;
    public Sprite tianShade;
    public SpriteRenderer shadow;
    float startTimer = 3.2f;
    public GameObject printObjectTian;
    public GameObject deathObjectTian;
    public SpriteRenderer sr;
    /// <summary>
    /// Copied once in Start, so later changes to the global flag do not switch this hoof's mode.
    /// </summary>
    bool cpu;
    public MultipleCamera multC;
    float cpuTimer = 2f;
    bool willSwitch;
    Transform destination;
    bool willStomp;
    float randomCharge;
    /// <summary>
    /// While positive the CPU cannot commit to a stomp; it counts down each frame.
    /// </summary>
    public float wait;

    // Start is called before the first frame update
    void Start()
    {
        // Found by name, so the scene needs an object called MultipleCamera with a Camera
        // component.
        mainCamera = GameObject.Find("MultipleCamera");
        a = GetComponent<Animator>();
        mc = mainCamera.GetComponent<Camera>();
        destination = transform;

        // Swaps in the Tianhuo sprites and replaces the print and death prefabs before any stomp
        // spawns them.
        if(GiantController.giantName == "TIANHUO")
        {
            sr.sprite = tianHoof;
            printObject = printObjectTian;
            deathObject = deathObjectTian;
            shadow.sprite = tianShade;
        }

        if (CPUcontroller.cpu)
        {
            cpu = true;
        }
    }

    public void GiantLose()
    {
        over = true;
        // Both speeds become 4, so SmoothDamp's cap is 16 units per second whether or not the
        // button is held.
        fastMoveSpeed = 4f;
        slowMoveSpeed = 4f;
    }

    // Update is called once per frame
    void Update()
    {
        if (!cpu)
        {
            startTimer -= Time.deltaTime;
            mousePos = mc.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0f;
            mousePos += positionOffset;

            if (!over)
            {
                if (Input.GetMouseButton(0))
                {
                    // Charging needs the raised state and the expired start delay; holding then
                    // slows the hoof from 2.6 to 1.6.
                    if (a.GetCurrentAnimatorStateInfo(0).IsName("Hoofraised") && startTimer <= 0f)
                    {
                        actualMoveSpeed = slowMoveSpeed;
                        // Adds while at or below 3, so the value can pass 3 by one frame's delta
                        // before the else pins it.
                        if (stompCharge <= 3f)
                        {
                            stompCharge += Time.deltaTime;
                        }
                        else
                        {
                            stompCharge = 3f;
                        }
                    }
                    else
                    {
                        actualMoveSpeed = fastMoveSpeed;
                    }
                }
                else
                {
                    actualMoveSpeed = fastMoveSpeed;
                }
                if (Input.GetMouseButtonUp(0) && startTimer <= 0f)
                {
                    if (a.GetCurrentAnimatorStateInfo(0).IsName("Hoofraised") && !SpawnController.paused)
                    {
                        a.SetBool("Stomp", true);
                        // A 2 s hold reaches charge 3, so the stomp animation runs three times as
                        // fast as at charge 1.
                        a.SetFloat("StompSpeed", stompCharge);
                        stompDelay = 0.1f;
                        savedCharge = stompCharge;
                        stompCharge = 1f;
                    }
                }
            }
            else
            {
                actualMoveSpeed = fastMoveSpeed;
                // Lifting the target 300 units makes SmoothDamp carry the hoof off the top of the
                // view.
                mousePos = mousePos + new Vector3(0, 300, 0);
            }
            stompDelay -= Time.deltaTime;
            if (stompDelay <= 0f)
            {
                a.SetBool("Stomp", false);
            }

            if (a.GetCurrentAnimatorStateInfo(0).IsName("Hoofgrounded"))
            {
                if (shakeDelay <= 0f)
                {
                    // Shake grows with the saved charge: charge 1 gives 0.64, charge 3 gives 1.08.
                    mainCamera.GetComponent<MultipleCamera>().Shake(0.42f + (savedCharge * 0.22f));
                    if (GiantController.giantName == "ARIZONA")
                    {
                        Instantiate(printObject, printSpawn.transform.position + new Vector3(0.05f, -0.2f, 0f), printSpawn.transform.rotation);
                        Instantiate(circleObject, printSpawn.transform.position + new Vector3(-0.2f, 0f, 0f), printSpawn.transform.rotation);
                        Instantiate(partObject, printSpawn.transform.position + new Vector3(-0.2f, 0f, 0f), printSpawn.transform.rotation);
                        Instantiate(deathObject, printSpawn.transform.position + new Vector3(-0.2f, 0f, 0f), printSpawn.transform.rotation);                        
                    }
                    if (GiantController.giantName == "TIANHUO")
                    {
                        Instantiate(printObject, printSpawn.transform.position + new Vector3(0f, -0.5f, 0f), printSpawn.transform.rotation);
                        Instantiate(circleObject, printSpawn.transform.position + new Vector3(-0.2f, 0f, 0f), printSpawn.transform.rotation);
                        Instantiate(partObject, printSpawn.transform.position + new Vector3(-0.2f, 0f, 0f), printSpawn.transform.rotation);
                        Instantiate(deathObject, printSpawn.transform.position + new Vector3(-0.2f, 0f, 0f), printSpawn.transform.rotation);
                    }
                    if(Random.Range(0f, 1f) >= 0.5f)
                    {
                        Instantiate(soundObject, printSpawn.transform.position + new Vector3(-0.2f, 0f, 0f), printSpawn.transform.rotation);
                    }
                    else
                    {
                        Instantiate(soundObject2, printSpawn.transform.position + new Vector3(-0.2f, 0f, 0f), printSpawn.transform.rotation);
                    }
                    
                }
                shakeDelay = 2f;
            }
            else
            {
                // No movement is applied while grounded; otherwise the hoof eases toward the
                // target, and the velocity it writes also drives the tilt below.
                transform.position = Vector3.SmoothDamp(transform.position, mousePos, ref velocity, 0.6f, actualMoveSpeed * 4);
            }
            shakeDelay -= Time.deltaTime;
            rotatingObject.transform.rotation = Quaternion.Euler(0, 0, velocity.x * 0.6f);
            rotatingObject2.transform.rotation = Quaternion.Euler(0, 0, velocity.x * 0.6f);

            // Maps charge 1 to 3 onto a fill of 0 to 1, so charge 2 shows half a bar.
            i.fillAmount = (stompCharge - 1f) / 2f;
        }
        else
        {
            cpuTimer -= Time.deltaTime;
            if(cpuTimer <= 0f)
            {
                willSwitch = true;
                // Parks the timer far ahead so this first switch fires once; later switches come
                // from landings.
                cpuTimer = 600000f;
            }
            if (willSwitch)
            {                
                willSwitch = false;
                randomCharge = Random.Range(0f, 2f);
                if(multC.targets.Count > 0)
                    destination = multC.targets[Random.Range(0, multC.targets.Count)];
            }

            startTimer -= Time.deltaTime;

            // Aims 1.2 right and 5.8 above the target; a destroyed target is replaced by a new
            // random pick.
            if (destination != null)
                mousePos = destination.position + new Vector3(1.2f, 5.8f, 0f);
            else if(multC.targets.Count > 0)
                    destination = multC.targets[Random.Range(0, multC.targets.Count)];

            actualMoveSpeed = fastMoveSpeed;

            // Within 4 units the CPU commits to a stomp and stays committed until it lands.
            if (Vector3.Distance(transform.position, mousePos) <= 4)
                willStomp = true;

            if(wait > 0f)
            {
                willStomp = false;
                wait -= Time.deltaTime;
            }

            if (!over)
            {
                if (willStomp && startTimer <= 0f)
                {
                    if (a.GetCurrentAnimatorStateInfo(0).IsName("Hoofraised"))
                    {
                        // Both counters move by the same delta, so a hold of 1.5 s releases at a
                        // charge near 2.5.
                        randomCharge -= Time.deltaTime;
                        if (stompCharge <= 3f)
                        {
                            stompCharge += Time.deltaTime;
                        }
                        else
                        {
                            stompCharge = 3f;
                        }

                        if (randomCharge <= 0f && !SpawnController.paused)
                        {
                            a.SetBool("Stomp", true);
                            a.SetFloat("StompSpeed", stompCharge);
                            stompDelay = 0.1f;
                            savedCharge = stompCharge;
                            stompCharge = 1f;
                        }
                    }                 
                }
            }
            else
            {
                actualMoveSpeed = fastMoveSpeed;
                mousePos = mousePos + new Vector3(0, 300, 0);
            }
            stompDelay -= Time.deltaTime;
            if (stompDelay <= 0f)
            {
                a.SetBool("Stomp", false);
            }

            if (a.GetCurrentAnimatorStateInfo(0).IsName("Hoofgrounded"))
            {
                if (shakeDelay <= 0f)
                {
                    mainCamera.GetComponent<MultipleCamera>().Shake(0.42f + (savedCharge * 0.22f));
                    if (GiantController.giantName == "ARIZONA")
                    {
                        Instantiate(printObject, printSpawn.transform.position + new Vector3(0.05f, -0.2f, 0f), printSpawn.transform.rotation);
                        Instantiate(circleObject, printSpawn.transform.position + new Vector3(-0.2f, 0f, 0f), printSpawn.transform.rotation);
                        Instantiate(partObject, printSpawn.transform.position + new Vector3(-0.2f, 0f, 0f), printSpawn.transform.rotation);
                        Instantiate(deathObject, printSpawn.transform.position + new Vector3(-0.2f, 0f, 0f), printSpawn.transform.rotation);
                    }
                    if (GiantController.giantName == "TIANHUO")
                    {
                        Instantiate(printObject, printSpawn.transform.position + new Vector3(0f, -0.5f, 0f), printSpawn.transform.rotation);
                        Instantiate(circleObject, printSpawn.transform.position + new Vector3(-0.2f, 0f, 0f), printSpawn.transform.rotation);
                        Instantiate(partObject, printSpawn.transform.position + new Vector3(-0.2f, 0f, 0f), printSpawn.transform.rotation);
                        Instantiate(deathObject, printSpawn.transform.position + new Vector3(-0.2f, 0f, 0f), printSpawn.transform.rotation);
                    }
                    // Landing clears the commitment and requests a new target and hold time next
                    // frame.
                    willStomp = false;
                    willSwitch = true;
                    if (Random.Range(0f, 1f) >= 0.5f)
                    {
                        Instantiate(soundObject, printSpawn.transform.position + new Vector3(-0.2f, 0f, 0f), printSpawn.transform.rotation);
                    }
                    else
                    {
                        Instantiate(soundObject2, printSpawn.transform.position + new Vector3(-0.2f, 0f, 0f), printSpawn.transform.rotation);
                    }
                }
                shakeDelay = 2f;
            }
            else
            {
                transform.position = Vector3.SmoothDamp(transform.position, mousePos, ref velocity, 0.6f, actualMoveSpeed * 4);
            }
            shakeDelay -= Time.deltaTime;
            rotatingObject.transform.rotation = Quaternion.Euler(0, 0, velocity.x * 0.6f);
            rotatingObject2.transform.rotation = Quaternion.Euler(0, 0, velocity.x * 0.6f);

            i.fillAmount = (stompCharge - 1f) / 2f;
        }
    }
}
