/*
 * Runs a match. Each active player's mover spawns after a delay at a random point in the middle of
 * the view, and elec objects spawn periodically. It shows score and life icons and handles Escape
 * pause and Q abort. stopTimer counts down once the score reaches 250 or every active player is
 * out of lives. At 0 it starts the exit transition and a 1.4 s leaveTimer, after which a scene is
 * chosen from the abort flag, the score and GiantController.giantName.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class SpawnController : MonoBehaviour {

	public int velvetScore;
	public int velvetTick;
	/// <summary>
	/// Remaining lives for the first, second and third player. MoverScript decrements lives on
	/// death.
	/// </summary>
	public int lives = 3, olives = 3, slives = 3;
	public GameObject mover, oMover, sMover, smallParts;
	bool spawn, oSpawn, sSpawn;
	private float spawnTimer = 3.2f, oSpawnTimer = 3.2f, sSpawnTimer = 3.2f;
	private Vector3 spawnPoint, oSpawnPoint, sSpawnPoint;

	Camera c;

	public GameObject elec;
	private float elecSpawnTimer = 6f;

	public GameObject p2GUI, p3GUI;
	public Image life1;
	public Image life2;
	public Image life3;

	public Image olife1;
	public Image olife2;
	public Image olife3;

	public Image slife1;
	public Image slife2;
	public Image slife3;

	Animator a;

	bool gameStarted;
	float stopTimer = 2;
	float leaveTimer = 1.4f;

	public TextMeshProUGUI scoreText, tickText;

	/// <summary>
	/// Static so MoverScript can check it. Escape toggles it together with Time.timeScale.
	/// </summary>
	public static bool paused;
	bool aborting;
	public GameObject pauseObject;

	int playerAmount;

	void Start () {
		// Read once at start, so later changes to PlayersController do not affect this match.
		playerAmount = PlayersController.playersAmount;

		c = GameObject.Find("MultipleCamera").GetComponent<Camera>();
		Respawn();

		if(playerAmount > 1) {
			RespawnOley();
			p2GUI.SetActive(true);
		}

		if(playerAmount > 2) {
			p3GUI.SetActive(true);
			RespawnSheep();
		}
		
		
		
		a = GameObject.Find("Transition").GetComponent<Animator>();
	}
	public void Respawn() {
		spawn = true;
		// Picks a point in the central 60% of the view. A viewport z of 0 puts it at the camera's
		// depth, and MoverScript resets z to 0.
		spawnPoint = new Vector3(Random.Range(0.2f, 0.8f),Random.Range(0.2f, 0.8f), 0);
		spawnPoint = c.ViewportToWorldPoint(spawnPoint);
	}
	public void RespawnOley() {
		oSpawn = true;
		oSpawnPoint = new Vector3(Random.Range(0.2f, 0.8f),Random.Range(0.2f, 0.8f), 0);
		oSpawnPoint = c.ViewportToWorldPoint(oSpawnPoint);
	}
	public void RespawnSheep() {
		sSpawn = true;
		sSpawnPoint = new Vector3(Random.Range(0.2f, 0.8f),Random.Range(0.2f, 0.8f), 0);
		sSpawnPoint = c.ViewportToWorldPoint(sSpawnPoint);
	}

	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(!paused) {
				// Pausing is allowed only after a mover has spawned and before any end countdown
				// has started, while stopTimer is still exactly 2.
				if((gameStarted)&&(stopTimer == 2)) {
					pauseObject.SetActive(true);
					Time.timeScale = 0;
					paused = true;
				}
			}
			else {
				pauseObject.SetActive(false);
				paused = false;
				Time.timeScale = 1;
			}
		}
		if(paused) {
			// Q while paused unpauses and sets aborting, which drains stopTimer ten times faster,
			// so 2 s becomes 0.2 s.
			if(Input.GetKeyDown(KeyCode.Q)) {
				Time.timeScale = 1;
				paused = false;
				aborting = true;
			}
		}
		if(aborting) {
			stopTimer -= Time.deltaTime * 10f;
		}

		// Reaching 250 pins the score and starts the countdown. GiantLose is then called on every
		// frame.
		if(velvetScore >= 250) {
			velvetScore = 250;
			stopTimer -= Time.deltaTime;
			GameObject.Find("Hoof").GetComponent<Hoofscript>().GiantLose();
		}
		scoreText.text = velvetScore.ToString();
		tickText.text = "(+" + velvetTick.ToString() + ")";


		// The countdown runs only when every active player has no lives. With 2 players, slives is
		// ignored.
		if(playerAmount == 1) {
			if(lives <= 0) {
				stopTimer -= Time.deltaTime;
			}
		}
		else if(playerAmount == 2) {
			if((lives <= 0)&&(olives <= 0)) {
				stopTimer -= Time.deltaTime;
			}
		}
		else if(playerAmount == 3) {
			if((lives <= 0)&&(olives <= 0)&&(slives <= 0)) {
				stopTimer -= Time.deltaTime;
			}
		}

		// Once stopTimer is at or below 0 it stays there, so the exit flag, music fade and
		// leaveTimer continue on each frame.
		if(stopTimer <= 0) {
			a.SetBool("Exit", true);
			VolumeScript.volumeFading = true;
			leaveTimer -= Time.deltaTime;
		}
		if(leaveTimer <= 0) {
			// Abort takes priority. Otherwise a score of 250 loads a tiny-win scene and anything
			// else a giant-win scene, each with a variant for one giant name.
			if(aborting) {
				SceneManager.LoadScene("MainMenu");
			}
			else if(velvetScore >= 250) {
				if(GiantController.giantName == "TIANHUO") {
					SceneManager.LoadScene("TinyTianWin");
				}
				else {
					SceneManager.LoadScene("TinyWin");
				}
				
			}
			else {
				if(GiantController.giantName == "TIANHUO") {
					SceneManager.LoadScene("GiantTianWin");
				}
				else {
					SceneManager.LoadScene("GiantWin");
				}
			}
		}

		if(spawn) {
			spawnTimer -= Time.deltaTime;
		}
		// The first spawn waits 3.2 s, and later respawns wait 1 s because of this reset. A
		// smallParts prefab appears at the same point.
		if(spawnTimer <= 0) {
			spawnTimer = 1f;
			spawn = false;
			gameStarted = true;
			Instantiate(smallParts, spawnPoint, Quaternion.identity);
			Instantiate(mover, spawnPoint, Quaternion.identity);
		}

		if(oSpawn) {
			oSpawnTimer -= Time.deltaTime;
		}
		if(oSpawnTimer <= 0) {
			oSpawnTimer = 1f;
			oSpawn = false;
			gameStarted = true;
			Instantiate(smallParts, oSpawnPoint, Quaternion.identity);
			Instantiate(oMover, oSpawnPoint, Quaternion.identity);
		}

		if(sSpawn) {
			sSpawnTimer -= Time.deltaTime;
		}
		if(sSpawnTimer <= 0) {
			sSpawnTimer = 1f;
			sSpawn = false;
			gameStarted = true;
			Instantiate(smallParts, sSpawnPoint, Quaternion.identity);
			Instantiate(sMover, sSpawnPoint, Quaternion.identity);
		}

		// The first elec object appears after 6 s, then one every 10 s, in the same area that
		// RoyaleCircle uses.
		elecSpawnTimer -= Time.deltaTime;
		if(elecSpawnTimer <= 0) {
			Vector3 pos = new Vector3(Random.Range(-33f, 33f), Random.Range(-14.2f, 17.1f));
			elecSpawnTimer = 10f;
			Instantiate(elec, pos, Quaternion.identity);
		}

		// Each icon shows while the count is at least its number. For example, lives of 2 shows
		// life1 and life2 and hides life3.
		if(lives >= 3) {
			life3.enabled = true;
		}
		else {
			life3.enabled = false;
		}

		if(lives >= 2) {
			life2.enabled = true;
		}
		else {
			life2.enabled = false;
		}

		if(lives >= 1) {
			life1.enabled = true;
		}
		else {
			life1.enabled = false;
		}


		if(olives >= 3) {
			olife3.enabled = true;
		}
		else {
			olife3.enabled = false;
		}

		if(olives >= 2) {
			olife2.enabled = true;
		}
		else {
			olife2.enabled = false;
		}

		if(olives >= 1) {
			olife1.enabled = true;
		}
		else {
			olife1.enabled = false;
		}


		if(slives >= 3) {
			slife3.enabled = true;
		}
		else {
			slife3.enabled = false;
		}

		if(slives >= 2) {
			slife2.enabled = true;
		}
		else {
			slife2.enabled = false;
		}

		if(slives >= 1) {
			slife1.enabled = true;
		}
		else {
			slife1.enabled = false;
		}


		
	}

}
