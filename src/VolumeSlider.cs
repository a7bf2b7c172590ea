/*
 * Binds a slider to one VolumeScript static, chosen by isMusic. Start copies the stored value into
 * the slider. UseSlider sends the slider value back through the VolumeManager object's
 * VolumeScript.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeSlider : MonoBehaviour {

	public bool isMusic;
	Slider s;
	VolumeScript vs;
	
	void Start () {
		vs = GameObject.Find("VolumeManager").GetComponent<VolumeScript>();
		s = GetComponent<Slider>();
		if(isMusic) {
			s.value = VolumeScript.volume;
		}
		else {
			s.value = VolumeScript.sfxVolume;
		}
		
	}

	public void UseSlider() {
		if(isMusic) {
			vs.ChangeMusicVolume(s.value);
		}
		else {
			vs.ChangeSFXVolume(s.value);
		}
	}

	void Update () {
		
	}
}
