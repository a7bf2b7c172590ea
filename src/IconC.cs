using UnityEngine;

public class IconC : MonoBehaviour
{
    public GameObject ariIcon;
    public GameObject tianIcon;
    // Start is called before the first frame update
    void Start()
    {
        // Only an exact giant name activates an icon; any other value leaves both hidden.
        if (GiantController.giantName == "ARIZONA")
        {
            ariIcon.SetActive(true);
        }
        if (GiantController.giantName == "TIANHUO")
        {
            tianIcon.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
