/*
 * Copies the followed object's x each frame and keeps its own y and z.
 */
using UnityEngine;

public class SmallShadow : MonoBehaviour {

	public GameObject objectToFollow;

	void Start () {
		
	}
	
	void Update () {
		transform.position = new Vector3(objectToFollow.transform.position.x, transform.position.y, transform.position.z);
	}
}
