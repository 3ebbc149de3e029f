/*
 * Shows a score as digit sprites named after each character, in children Digit_1 upward, after
 * blanking every child sprite.
 */
using UnityEngine;

public class ScoreLabel : MonoBehaviour {
	public int defaultScore = 0;
	// Use this for initialization
	void Awake () {
		updateScore(defaultScore);
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void updateScore(int score) {
		print("updateScore:" + score);
		// Capped at four digits, so the highest score shown is 9999 and only Digit_1 to Digit_4
		// are needed.
		if(score > 9999) score = 9999;
		foreach(UISprite label in GetComponentsInChildren<UISprite>()) {
			label.spriteName = string.Empty;
		}
		string scoreString = score.ToString();
		for(int i = 1; i <= scoreString.Length; i++) {		
			transform.Find("Digit_" + i).GetComponent<UISprite>().spriteName = scoreString[i-1] + "";
		}
	}
}
