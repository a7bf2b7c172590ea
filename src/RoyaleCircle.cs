/*
 * A zone that shrinks from 17 toward 2.4 and adds score every half second while shrinking. After
 * ResetCircle it regrows quickly, then jumps to a random spot and shrinks again.
 */
using UnityEngine;

public class RoyaleCircle : MonoBehaviour {

	private float maxSize = 17f;
	private float minSize = 2.4f;
	private float actualSize = 17f;
	private float sizeVelocity;
	private bool shrinking = true;
	private float scoreTimer = 0.5f;
	public SpawnController sc;

	void Start () {
		transform.position = new Vector3(Random.Range(-33f, 33f), Random.Range(-14.2f, 17.1f));
	}
	public void ResetCircle() {
		shrinking = false;
	}
	void Update () {
		if(shrinking) {
			actualSize = Mathf.SmoothDamp(actualSize, minSize, ref sizeVelocity, 14);
			transform.localScale = new Vector3(actualSize, actualSize, actualSize);
			
			scoreTimer -= Time.deltaTime;
			if(scoreTimer <= 0) {
				scoreTimer = 0.5f;
				int roundedSize = Mathf.RoundToInt(actualSize);
				// The gain is 8 minus the rounded size, floored at 0. For example, size 5.4 rounds
				// to 5 and gives 3; size 8 and above gives nothing.
				int scoreGain = Mathf.Clamp(8 - roundedSize, 0, 100);
				sc.velvetScore += scoreGain;
				sc.velvetTick = scoreGain;
			}
		}
		else {
			actualSize = Mathf.SmoothDamp(actualSize, maxSize, ref sizeVelocity, 1);
			sc.velvetTick = 0;
			transform.localScale = new Vector3(actualSize, actualSize, actualSize);
			// SmoothDamp only approaches 17, so 16.9 is used as the threshold for full size.
			if(actualSize > 16.9f) {
				transform.position = new Vector3(Random.Range(-33f, 33f), Random.Range(-14.2f, 17.1f));
				shrinking = true;
			}
		}
			
	}
}
