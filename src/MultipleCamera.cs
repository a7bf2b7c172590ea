/*
 * Smoothly follows the centre of the target transforms and adds a vertical shake. Update removes
 * destroyed targets and advances a sine wave scaled by a multiplier. Shake sets that multiplier,
 * and it decays by 1.5 per second. After a 0.2 s delay, LateUpdate applies the last smoothed
 * position plus the shake. It then smooths toward the targets' centre plus offset, clamped to
 * fixed limits.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultipleCamera : MonoBehaviour {

	public List<Transform>targets;
	public Vector3 offset;
	Vector3 velocity;
	float shakeAmount;
	Vector3 posToTransformTo;
	float sinNumber;
	float shakeMultiplier;
	float shakeSpeed = 42f;
	float wait = 0.2f;

	Camera c;
	public void Shake(float shakeNumber) {
		// Sets the shake amplitude. For example, a value of 3 decays to 0 in 2 s.
		shakeMultiplier = shakeNumber;
	}

	private void Start()
	{
		for(int i = 0; i < targets.Count; i++) {
			if(targets[i] == null) {
				targets.Remove(targets[i]);
			}
		}
		c = GetComponent<Camera>();
	}

	private void Update()
	{
		wait -= Time.deltaTime;
		for(int i = 0; i < targets.Count; i++) {
			if(targets[i] == null) {
				targets.Remove(targets[i]);
				// Stepping i back after a removal keeps the next element from being skipped.
				i--;
			}
		}
		sinNumber += Time.deltaTime * shakeSpeed;
		shakeAmount = Mathf.Sin(sinNumber) * shakeMultiplier;
		if(shakeMultiplier > 0) {
			shakeMultiplier -= Time.deltaTime * 1.5f;
		}
		else {
			shakeMultiplier = 0;
		}
		
	}

	void LateUpdate() {
		if(wait <= 0)
		{
			// Applies the position smoothed on the previous frame, before Move updates it.
			transform.position = posToTransformTo + new Vector3(0, shakeAmount, 0);
			if(targets.Count == 0) {
				return;
			}
			// Several targets use 0.1 s of smoothing, so the camera follows quickly. A single
			// target uses 1.7 s, so it follows slowly.
			if(targets.Count > 1) {
				Move(0.1f);
			}
			else {
				Move(1.7f);
			}
			
			

		}
		
	}

	void Zoom() {
		c.orthographicSize = GetGreatestDistance() / 2f;
		if(c.orthographicSize < 8) {
			c.orthographicSize = 12;
		}
	}

	float GetGreatestDistance() {
		Bounds bounds = new Bounds(targets[0].position, Vector3.zero);
		for (int i = 0; i < targets.Count; i++)
		{
			bounds.Encapsulate(targets[i].position);

		}
		return Mathf.Max(bounds.size.x, bounds.size.y);
	}

	void Move(float speed) {
		Vector3 finalPos = GetCenterPoint() + offset;
		posToTransformTo = Vector3.SmoothDamp(posToTransformTo, finalPos, ref velocity, speed);
		
		if(posToTransformTo.x > 13.2f) {
			posToTransformTo = new Vector3(13.2f, posToTransformTo.y, posToTransformTo.z);
		}
		if(posToTransformTo.x < -13.2f) {
			posToTransformTo = new Vector3(-13.2f, posToTransformTo.y, posToTransformTo.z);
		}
		if(posToTransformTo.y > 6.86f) {
			posToTransformTo = new Vector3(posToTransformTo.x, 6.86f, posToTransformTo.z);
		}
		if(posToTransformTo.y < -4.11f) {
			posToTransformTo = new Vector3(posToTransformTo.x, -4.11f, posToTransformTo.z);
		}
	}



	Vector3 GetCenterPoint() {
		if(targets.Count == 1) {
			return targets[0].position;
		}

		// The centre of the bounding box is the midpoint of the extremes, not the average of the
		// positions.
		Bounds bounds = new Bounds(targets[0].position, Vector3.zero);
		for(int i = 0; i < targets.Count; i++) {
			bounds.Encapsulate(targets[i].position);
		}
		return bounds.center;
	}
}
