using UnityEngine;
using TMPro;

public class GiantController : MonoBehaviour
{
    public static string giantName;
    public static bool cpu;
    public static bool firstTime;
    // Start is called before the first frame update
    void Start()
    {
        // firstTime here is true after setup, the opposite of CPUcontroller; the default name is
        // set only on the first Start.
        if (!firstTime)
        { 
            firstTime = true;
            giantName = "ARIZONA";           
        }
    }

    /// <summary>
    /// With only two giants, left and right both toggle; any other name resets to "ARIZONA".
    /// </summary>
    public void nameLeft()
    {        
        if(giantName == "ARIZONA")
        {
            giantName = "TIANHUO";
        }
        else
        {
            giantName = "ARIZONA";
        }
    }

    public void nameRight()
    {
        if (GiantController.giantName == "ARIZONA")
        {
            GiantController.giantName = "TIANHUO";
        }
        else
        {
            GiantController.giantName = "ARIZONA";
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

/// <summary>
/// Copies the static name every frame so the label follows nameLeft and nameRight without a
/// reference to the controller.
/// </summary>
public class GiantText : MonoBehaviour
{
    TextMeshProUGUI t;
    // Start is called before the first frame update
    void Start()
    {
        t = GetComponent<TextMeshProUGUI>();        
    }

    // Update is called once per frame
    void Update()
    {
        t.text = GiantController.giantName;
    }
}
