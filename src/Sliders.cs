/*
 * Maps a UI slider to one LevelManager tuning value chosen by config. It scales the 0–1 slider
 * value by maxValue and echoes the result in the child Value label. OnChange relies on Start
 * having cached levelManager.
 */
using UnityEngine;

public class Sliders : MonoBehaviour {
	public enum configs {
		Gravity,
		Jump,
		Speed,
		TowerDelay
	}
	public configs config;
	private LevelManager levelManager;
	public float maxValue = 100;

	// Use this for initialization
	void Start () {
		levelManager = LevelManager.instance();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnChange() {
		float sliderValue = GetComponent<UISlider>().value;
		// With maxValue 100, a slider at 0.25 shows 25.00 and sets 25.
		transform.Find("Value").GetComponent<UILabel>().text = (sliderValue * maxValue).ToString("F2");
		switch(config) {
		case configs.Gravity:
			levelManager.gravity = sliderValue * maxValue;
			break;
		case configs.Jump:
			levelManager.jumpVelocity = sliderValue * maxValue;
			break;
		case configs.Speed:
			levelManager.gameSpeed = sliderValue * maxValue;
			break;
		case configs.TowerDelay:
			levelManager.towerDelay = sliderValue * maxValue;
			break;
		}
	}
}
