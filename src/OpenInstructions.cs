/*
 * Opens and closes an instructions panel through two public methods that set the animator's Open
 * flag.
 */
using UnityEngine;

public class OpenInstructions : MonoBehaviour {

	Animator a;
	void Start () {
		a = GetComponent<Animator>();
	}

	public void OpenInstr() {
		a.SetBool("Open", true);
	}
	public void CloseInstr() {
		a.SetBool("Open", false);
	}
	
	void Update () {
		
	}
}
