using UnityEngine;

public class FollowVelve : MonoBehaviour
{
    public GameObject velve;
    public int playerNumber;

    // Start is called before the first frame update
    void Start()
    {
        // Removes the follower for player slots beyond the chosen player count, so unused slots
        // show nothing.
        if(playerNumber == 2 && PlayersController.playersAmount < 2)
        {
            Destroy(gameObject);
        }
        if (playerNumber == 3 && PlayersController.playersAmount < 3)
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The followed object may be destroyed; the null check keeps this follower at its last
        // position instead of throwing.
        if(velve != null)
        {
            transform.position = velve.transform.position;
        }
        
    }
}
