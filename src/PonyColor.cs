using UnityEngine;
using UnityEngine.UI;

public class PonyColor : MonoBehaviour {

	Image i;
	public Slider r,g,b;

	// Use this for initialization
	void Start () {
		i = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
		// Slider values are cut to bytes, so they are expected to run from 0 to 255.
		i.color = new Color32((byte)r.value, (byte)g.value, (byte)b.value, 255);
	}
}
