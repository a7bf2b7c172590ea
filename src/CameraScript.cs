using UnityEngine;

/// <summary>
/// Holds the main camera at pos, which the movers push near the edges of the view, plus a
/// vertical sine shake that dies away.
/// </summary>
public class CameraScript : MonoBehaviour {

	public Vector3 pos;
	float shakeAmount;
	float sinNumber;
	float shakeMultiplier;
	float shakeSpeed = 42f;

	/// <summary>
	/// The shake amplitude starts at shakeNumber and decays by 1.5 per second.
	/// </summary>
	public void Shake(float shakeNumber) {
		shakeMultiplier = shakeNumber;
	}

	private void Start()
	{
		pos = transform.position;
	}

	private void Update()
	{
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
		transform.position = pos + new Vector3(0, shakeAmount, 0);
	}
}
