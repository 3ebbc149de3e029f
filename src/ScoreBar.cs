/*
 * Slides an arrow along a 920-unit bar to show the score out of 100. At 100 it shows a
 * congratulation popup while LevelManager.showCong is unset, and an unlock popup while
 * evilUnlockedShown is unset.
 */
using UnityEngine;
using System.Collections;

public class ScoreBar : MonoBehaviour {
	public GameObject congPrefab;
	public GameObject unlockPrefab;

	private float moveTo;
	private Transform arrow;
	void Awake() {
		arrow = transform.Find("arrow").transform;
	}

	void OnEnable() {
		arrow.localPosition = new Vector3(0,arrow.localPosition.y, arrow.localPosition.z);
		moveTo = 0;
		move();
	}

	// Update is called once per frame
	void Update () {
		if(arrow.localPosition.x < moveTo) {
			// The arrow moves 460 units per second, so a full bar takes 2 seconds; reaching 920
			// clears the target.
			float pos = Mathf.Min(920,arrow.localPosition.x + Time.deltaTime * (920 / 2));
			arrow.localPosition = new Vector3(pos,arrow.localPosition.y, arrow.localPosition.z);
			if(pos >= 920) moveTo = 0;
		}
	}

	public IEnumerator showCong() {
		yield return new WaitForSeconds(1);
		NGUITools.AddChild(LevelManager.instance().UIRoot,congPrefab);
	}

	public void move() {
		int score = LevelManager.instance().currentScore();
		score = Mathf.Min(score, 100);
		// A score of 45 gives 920*45/100 = 414 units.
		moveTo = 920f * score / 100f;
		
		if(score >= 100 && !LevelManager.instance().showCong) {
			NGUITools.AddChild(LevelManager.instance().UIRoot,congPrefab);
			LevelManager.instance().showCong = true;
			if(!GameController.instance().gameState.evilUnlockedShown) {
				GameController.instance().gameState.evilUnlockedShown = true;
				NGUITools.AddChild(LevelManager.instance().UIRoot,unlockPrefab);
			}
		}
	}
}
