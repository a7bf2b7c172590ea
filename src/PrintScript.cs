/*
 * Holds the sprite for 1 s, then lowers alpha one step every 0.01 s. From 255 down to 2 that takes
 * about 2.5 s, and then the object is destroyed.
 */
using UnityEngine;

public class PrintScript : MonoBehaviour {

	SpriteRenderer sr;
	byte alphaByte = 255;
	float byteTimer = 1;

	void Start () {
		sr = GetComponent<SpriteRenderer>();
	}
	
	void Update () {
		byteTimer -= Time.deltaTime;
		while(byteTimer <= 0) {
			byteTimer += 0.01f;
			if(alphaByte > 2) {
				alphaByte -= 1;
			}
			else {
				Destroy(gameObject);
			}
			sr.color = new Color32(255,255,255,alphaByte);
		}

		
	}
}
