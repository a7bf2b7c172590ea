using UnityEngine;

public class AudioScript : MonoBehaviour
{
    private AudioSource ass;
    public bool sfx;
    // Start is called before the first frame update
    void Start()
    {
        ass = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Music sources fade down by one unit per second while a scene exit is fading; sfx sources
        // just follow sfxVolume.
        if (!sfx)
        {
            if (VolumeScript.volumeFading)
            {
                // Not clamped here; AudioSource.volume itself stays within 0 to 1, so from 0.8 the
                // fade reaches silence after 0.8 seconds.
                ass.volume -= Time.deltaTime;
            }
            else
            {
                ass.volume = VolumeScript.volume;
            }
        }
        else
        {
            ass.volume = VolumeScript.sfxVolume;
        }
    }
}
