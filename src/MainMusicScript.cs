using UnityEngine;

public class MainMusicScript : MonoBehaviour
{
    AudioSource aSource;
    public AudioClip tianhuoMusic;
    // Start is called before the first frame update
    void Start()
    {
        aSource = GetComponent<AudioSource>();
        // Only Tianhuo swaps the clip; otherwise the source keeps its own clip and play settings.
        if (GiantController.giantName == "TIANHUO")
        {
            aSource.clip = tianhuoMusic;
            aSource.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
