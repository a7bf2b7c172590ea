/*
 * Plays a single menu stomp: Clicked moves the stomper to the given x and starts its animation,
 * and once shakeTimer runs out the music fades, the camera shakes and a stomp sound spawns.
 */
using UnityEngine;

public class MenuStomper : MonoBehaviour
{
    public Animator a;
    public float shakeTimer;
    private bool started;
    private bool shook;
    public GameObject stompSound;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Clicked(float xPos)
    {
        transform.position = new Vector3(xPos, transform.position.y, transform.position.z);
        a.SetBool("Stomp", true);
        started = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (started)
        {
            shakeTimer -= Time.deltaTime;
        }

        // shook limits these effects to one firing.
        if (shakeTimer <= 0f && !shook)
        {
            VolumeScript.volumeFading = true;
            GameObject.Find("Main Camera").GetComponent<CameraScript>().Shake(0.7f);
            Instantiate(stompSound, transform.position, Quaternion.identity);
            shook = true;
        }
    }
}
