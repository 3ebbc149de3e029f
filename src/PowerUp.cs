/*
 * A pickup that picks fire, star or small at random every changeDelay seconds and shows the
 * matching sprite; Player reads state at the moment of contact.
 */
using UnityEngine;
using System.Collections;

public class PowerUp : MonoBehaviour {
	public enum powerUps {
		Fire,
		Star,
		Small
	}

	public string spriteFire;
	public string spriteStar;
	public string spriteSmall;

	public powerUps state;
	public float changeDelay = 0.5f;

	void Awake() {

	}

	// Use this for initialization
	void Start () {
		StartCoroutine("randomPowerUPs");
	}

	void Update() {
	}

	private IEnumerator randomPowerUPs() {
		while(true) {
			state = Utils.GetRandomEnum<powerUps>();
			// In evil mode fire becomes small, so small comes up two times in three there.
			if(GameController.instance().gameState.isEvil && state == powerUps.Fire) {
				state = PowerUp.powerUps.Small;
			}
			if(state == PowerUp.powerUps.Fire) {
				GetComponent<UISprite>().spriteName = spriteFire;
			}
			if(state == PowerUp.powerUps.Star) {
				GetComponent<UISprite>().spriteName = spriteStar;
			}
			if(state == PowerUp.powerUps.Small) {
				GetComponent<UISprite>().spriteName = spriteSmall;
			}
			yield return new WaitForSeconds(changeDelay);
		}
	}

	/// <summary>
	/// Only hides the sprite; removing the object is left to other code.
	/// </summary>
	void OnTriggerEnter(Collider player) {
		if(player.tag != "Player") return;

		GetComponent<UISprite>().enabled = false;
	}
}
