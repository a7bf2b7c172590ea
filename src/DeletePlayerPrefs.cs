using UnityEngine;

public class DeletePlayerPrefs : MonoBehaviour
{
    /// <summary>
    /// Left empty; nothing in this class runs.
    /// </summary>
    private void Awake()
    {
        
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
