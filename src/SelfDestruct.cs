using UnityEngine;

public class SelfDestruct : MonoBehaviour {

	/// <summary>
	/// Seconds to live; set in the inspector.
	/// </summary>
	public float timer;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		timer -= Time.deltaTime;
		if(timer <= 0) {
			Destroy(gameObject);
		}
	}
}
