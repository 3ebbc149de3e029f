using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the game: startPlay begins a run and adds a tower every towerDelay seconds, addScore counts,
/// gameOver stops the towers and shows the score bar, and restart (the game-over screen's button)
/// sets up the next run.
/// </summary>
public class LevelManager : MonoBehaviour {
	private static LevelManager theInstance;

	// Set by Sliders. Player reads gravity and jumpVelocity.
	public float gravity;
	public float jumpVelocity;
	public float gameSpeed;
	public float towerDelay;

	public float powerUpTimeout;
	// While speedUp is on (Fire), the world runs speedUpFactor times faster.
	public bool speedUp;
	public float speedUpFactor;
	// 5 shows the power-up one time in four; a negative value hides it.
	public int powerUpFrequency;
	// A tower's lower part is between towerLowest and towerHighest, in Tower's units.
	public float towerLowest;
	public float towerHighest;
	public float towerGap;
	public bool showCong;

	public GameObject UIRoot;
	public Player player;
	public GameObject towerPrefab;
	public ScoreLabel scoreLabel;
	public GameObject scoreBar;

	private int score;

	void Awake() {
		theInstance = this;
	}

	public static LevelManager instance() {
		return theInstance;
	}

	public void startPlay() {
		score = 0;
		scoreLabel.updateScore(score);
		player.gameStart();
		StartCoroutine("addTowers");
	}

	private IEnumerator addTowers() {
		while(true) {
			yield return new WaitForSeconds(towerDelay);
			GameObject tower = NGUITools.AddChild(gameObject, towerPrefab);
			tower.GetComponent<Tower>().createTower(Random.Range(towerLowest, towerHighest), towerGap);
		}
	}

	public void addScore() {
		score++;
		scoreLabel.updateScore(score);
	}

	public int currentScore() {
		return score;
	}

	public void gameOver() {
		StopCoroutine("addTowers");
		scoreBar.SetActive(true);
	}

	public float runningSpeed() {
		return speedUp ? gameSpeed * speedUpFactor : gameSpeed;
	}

	public int powerUpFreq() {
		return powerUpFrequency;
	}

	public void muteBGMusic(bool mute) {
		audio.mute = mute;
	}

	public void restart() {
		foreach(Tower tower in FindObjectsOfType<Tower>()) {
			Destroy(tower.gameObject);
		}
		score = 0;
		scoreLabel.updateScore(score);
		scoreBar.SetActive(false);
		// reset() reads the gravity again, so a slider's change applies from this run.
		player.reset();
		player.rigidbody.velocity = Vector3.zero;
	}
}
