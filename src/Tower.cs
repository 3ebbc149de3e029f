/*
 * Moves a tower pair left at the level's running speed and destroys it past x=-900; createTower
 * places the two blocks, the gap and an optional power-up.
 */
using UnityEngine;
using AnimationOrTween;

public class Tower : MonoBehaviour {
	public float multiplier = 19.2f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		float move = Time.deltaTime * -LevelManager.instance().runningSpeed();
		transform.localPosition = new Vector3(transform.localPosition.x + move,transform.localPosition.y, transform.localPosition.z);
		// Adding move again tests where the tower will be after a further step of the same size.
		if(transform.localPosition.x + move < -900) {
			Destroy(gameObject);
		}

	}
	public void createTower(float lower, float gap) {
		// Heights are scaled by multiplier: lower 10 and gap 5 put the lower block at 192 and the
		// upper at 288.
		transform.Find("Lower Tower").transform.localPosition = new Vector3(0,lower * multiplier, 0);
		transform.Find("Upper Tower").transform.localPosition = new Vector3(0,(lower + gap) * multiplier, 0);
		transform.localPosition = new Vector3(860, 0, 0);

		transform.Find("PowerUp").transform.localPosition = new Vector3(0,(lower + gap/2) * multiplier, 0);
		// Integer Random.Range excludes the max, so a frequency of 4 yields 1–3 and keeps the
		// power-up one time in three; a negative frequency hides it.
		int randNum = Random.Range(1,LevelManager.instance().powerUpFreq());
		if(randNum > 1 || LevelManager.instance().powerUpFreq() < 0) {
			transform.Find("PowerUp").gameObject.SetActive(false);
		}
	}
}
