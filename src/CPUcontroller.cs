using UnityEngine;

public class CPUcontroller : MonoBehaviour
{
    public static bool firstTime;
    public static bool cpu;
    // Start is called before the first frame update
    void Start()
    {
        // Resets the computer flag only when firstTime is set; cpu is static, so otherwise the
        // choice survives scene loads.
        if (firstTime)
        {
            firstTime = false;
            cpu = false;
        }
    }

    public void CPUtrue()
    {
        cpu = true;
    }
    public void CPUfalse()
    {
        cpu = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
