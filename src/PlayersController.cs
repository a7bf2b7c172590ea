/*
 * Keeps the player count in a static field that outlives scene loads. The Awake clamp and the
 * add/remove methods hold it within 1 to 3, and SpawnController reads it.
 */
using UnityEngine;

public class PlayersController : MonoBehaviour {

	public static int playersAmount;
	public int testPlayersAmount;

	private void Awake()
	{
		playersAmount = Mathf.Clamp(playersAmount, 1, 3);
	}

	void Start () {
		
	}

	public void AddPlayer() {
		if(playersAmount < 3) {
			playersAmount += 1;
		}
	}
	public void RemovePlayer() {
		if(playersAmount > 1) {
			playersAmount -= 1;
		}
	}
	
	void Update () {
		
	}
}
