using UnityEngine;
using UnityEngine.SceneManagement;

public class FirstLaunch : MonoBehaviour
{
    static bool firstTime = true;
    // Start is called before the first frame update
    void Start()
    {
        // Default volumes are set once per application run, because firstTime is static and later
        // scene loads skip this.
        if (firstTime)
        {
            firstTime = false;
            VolumeScript.volume = 0.8f;
            VolumeScript.sfxVolume = 1f;            

        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
