using UnityEngine;

public class ClickMaker : MonoBehaviour
{
    public GameObject clickSound;
    /// <summary>
    /// Spawns the click sound prefab at this object's position, so each click gets its own
    /// instance.
    /// </summary>
    public void MakeClick()
    {
        Instantiate(clickSound, transform.position, Quaternion.identity);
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
