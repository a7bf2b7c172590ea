/*
 * Moves the object 1.5 units right of its start position when the shared CPU flag is set,
 * otherwise back to it, on start and on each MoveIt call.
 */
using UnityEngine;

public class AIselect : MonoBehaviour
{
    private Vector3 startPos;

    private void Start()
    {
        startPos = transform.position;
        MoveIt();
    }

    float starting = 1.2f;

    public void MoveIt()
    {
        if (CPUcontroller.cpu)
        {
            transform.position = startPos + new Vector3(1.5f, 0f, 0f);
        }
        else
        {
            transform.position = startPos;
        }
    }

    void Update()
    {

    }
}
