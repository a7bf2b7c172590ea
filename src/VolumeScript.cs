/*
 * Keeps music and effects volume in static fields that outlive scene loads. Start clears
 * volumeFading, which SpawnController sets when a match ends.
 */
using UnityEngine;

public class VolumeScript : MonoBehaviour {

	public static float volume, sfxVolume;
	public static bool volumeFading;

	private void Start()
	{
		volumeFading = false;
	}

	public void ChangeMusicVolume(float mVolume) {
		volume = mVolume;
		
	}
	public void ChangeSFXVolume(float sVolume) {
		sfxVolume = sVolume;
	}
	
	void Update () {
		Debug.Log(volume);
	}
}
