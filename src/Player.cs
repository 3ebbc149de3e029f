/*
 * Drives the player character: a state machine moves from START to PLAYING to DIEING, where jump()
 * in START asks LevelManager to start play and die() ends the round. OnTriggerEnter sorts
 * collisions into scoring, death and power-ups. Each power-up swaps the sprite, the collider or
 * the physics and starts a timeout coroutine by name, which later calls resetPlayerSprite. Start
 * must run before reset or resetPlayerSprite, because those write back the normal size, collider
 * and constraints it caches. LevelManager supplies gravity, jump velocity and power-up duration,
 * and is told about score, speed-up and music muting.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {

	private enum States {
		START,
		PLAYING,
		DIEING,
		GAMEOVER
	}
	/// <summary>
	/// Update, die and OnTriggerEnter act only in PLAYING; jump also handles START.
	/// </summary>
	private States state;
	private PowerUp.powerUps powerUpState;
	/// <summary>
	/// Set when a power-up is picked up and cleared by its timeout coroutine; powerUpState is read
	/// only while this is true.
	/// </summary>
	private bool inPowerUp;

	/// <summary>
	/// Taken from UISpriteAnimation in Start, so the normal prefix is whatever that component holds
	/// at startup.
	/// </summary>
	private string spritePrefixNormal;
	public string spritePrefixNormalJump;
	public string spritePrefixStar;
	public string spritePrefixStarJump;
	public string spritePrefixGameover;

	public GameObject theBat;
	public GameObject smokePrefab;
	public GameObject bomb;

	public AudioClip audioJump;
	public AudioClip audioPowerup;
	public AudioClip audioStar;
	public AudioClip audioExplode;
	public AudioClip audioBomb;
	public AudioClip audioCry;
	public AudioClip audioAddScore;
	public AudioClip audioFire;
	public AudioClip audioBat;

	/// <summary>
	/// Normal sprite size, collider and constraints cached in Start; resetPlayerSprite restores
	/// them after the bat and fire power-ups change them.
	/// </summary>
	private int normalSpriteWidth;
	private int normalSpriteHeight;
	private Vector2 normalColliderCenter;
	private float normalColliderRadius;
	/// <summary>
	/// Starting height, which reset restores so each round begins at the same y.
	/// </summary>
	private float playerYori;
	private RigidbodyConstraints defaultConstraints;

	// Use this for initialization
	void Start () {
		spritePrefixNormal = GetComponent<UISpriteAnimation>().namePrefix;
		UISprite sprite = GetComponent<UISprite>();
		normalSpriteWidth = sprite.width;
		normalSpriteHeight = sprite.height;

		SphereCollider sphereCollider = GetComponent<SphereCollider>();
		normalColliderCenter = sphereCollider.center;
		normalColliderRadius = sphereCollider.radius;

		playerYori = transform.localPosition.y;
		defaultConstraints = rigidbody.constraints;
		// Runs after the caches are filled, because resetPlayerSprite writes them back.
		reset();
	}

	void Update() {
		if(state == States.PLAYING) {
			// Nose-down tilt at 30 degrees per second, which is 0.5 degrees per frame at 60 fps.
			transform.Rotate (0, 0, -30 * Time.deltaTime);
			// Euler z reads in 0–360, so a tilt past -45 shows as below 315; the lower bound of
			// 100 leaves the upright and jump-tilted range alone, and the angle is clamped at 315.
			if(transform.rotation.eulerAngles.z <315 && transform.rotation.eulerAngles.z > 100) {
				transform.rotation = Quaternion.Euler(0, 0, 315);
			}
			// Once the jump tilt of 30 has decayed below 20 degrees, the jump sprite goes back to
			// the normal or star animation.
			if(transform.rotation.eulerAngles.z < 20) {
				if(inPowerUp) {
					if(powerUpState == PowerUp.powerUps.Star) {
						GetComponent<UISpriteAnimation>().namePrefix = spritePrefixStar;
					}
				} else {
					GetComponent<UISpriteAnimation>().namePrefix = spritePrefixNormal;
				}
			}
			// During a power-up every object tagged Power Up is removed each frame so no second
			// one is collected, and fire also holds the player level.
			if(inPowerUp) {
				Utils.destroyGameObjectsWithTag("Power Up");
				if(powerUpState == PowerUp.powerUps.Fire) {
					transform.rotation = Quaternion.identity;
				}
			}
		}
	}

	public void PlayOneShot(AudioClip clip) {
		audio.PlayOneShot(clip);	
	}
	
	public void reset() {
		state = States.START;
		inPowerUp = false;
		// Before play the body floats with gravity off while the UITweener runs; gameStart
		// reverses both.
		GetComponent<Rigidbody>().useGravity = false;
		GetComponent<UITweener>().enabled = true;
		// Physics.gravity is scene-wide, so the level's value applies to every rigidbody.
		Physics.gravity = new Vector3(0, LevelManager.instance().gravity, 0);
		transform.localPosition = new Vector3(transform.localPosition.x, playerYori,transform.localPosition.z);
		transform.rotation = Quaternion.identity;
		resetPlayerSprite();
	}

	public void gameStart() {
		state = States.PLAYING;
		GetComponent<Rigidbody>().useGravity = true;
		GetComponent<UITweener>().enabled = false;
	}

	public void jump() {
		// The PLAYING check below re-reads state, so if startPlay switches it to PLAYING, the same
		// tap also jumps.
		if(state == States.START) {
			LevelManager.instance().startPlay();
		}
		if(state == States.PLAYING) {
			// Velocity is set rather than added, so every jump gives the same upward speed
			// whatever the current fall speed.
			GetComponent<Rigidbody>().velocity = new Vector3(0,LevelManager.instance().jumpVelocity ,0);
			transform.rotation = Quaternion.Euler(0, 0, 30);
			if(inPowerUp) {
				if(powerUpState == PowerUp.powerUps.Star) {
					GetComponent<UISpriteAnimation>().namePrefix = spritePrefixStarJump;
					GetComponent<UISprite>().spriteName = spritePrefixStarJump;
				}
			} else {
				GetComponent<UISpriteAnimation>().namePrefix = spritePrefixNormalJump;
				GetComponent<UISprite>().spriteName = spritePrefixNormalJump;
			}
			audio.PlayOneShot(audioJump);
		}
	}

	public void die() {
		// The PLAYING guard makes several hits in one frame run the death sequence once.
		if(state == States.PLAYING) {
			state = States.DIEING;
			audio.PlayOneShot(audioBomb);
			StartCoroutine(playOneShotDelayed(audioCry,0.5f));
			bomb.transform.localPosition = transform.localPosition;
			bomb.SetActive(true);
			// These coroutines were started by name, which is what lets StopCoroutine with a
			// string stop them before they can reset the sprite over the game-over one.
			StopCoroutine("powerUpTimeout");
			StopCoroutine("powerUpFireTimeout");
			resetPlayerSprite();
			rigidbody.velocity = new Vector3(0,LevelManager.instance().jumpVelocity ,0);
			GetComponent<UISpriteAnimation>().namePrefix = spritePrefixGameover;
			GetComponent<UISprite>().spriteName = spritePrefixGameover + "_1";
			LevelManager.instance().gameOver();
		}
	}

	private IEnumerator playOneShotDelayed(AudioClip clip,float delay){
		yield return new WaitForSeconds (delay);
		audio.PlayOneShot(clip);
	}

	void OnTriggerEnter(Collider other) {
		if(state == States.PLAYING) {
			// Star knocks a tower block away, spinning the lower and upper blocks in opposite
			// directions; fire passes through; every other case dies.
			if(other.tag == "tower block") {
				if(inPowerUp) {
					if(powerUpState == PowerUp.powerUps.Star) {
						other.rigidbody.AddForce(10,4,0, ForceMode.VelocityChange);
						if(other.name == "Lower Tower") {
							other.rigidbody.AddTorque(0,0,-20, ForceMode.VelocityChange);
						} else {
							other.rigidbody.AddTorque(0,0,20, ForceMode.VelocityChange);
						}
						audio.PlayOneShot(audioExplode);
					} else if(powerUpState == PowerUp.powerUps.Fire) {
						// Do nothing
					} else {
						die();
					}
				} else {
					die();
				}
			}
			if(other.tag == "tower gap") {
				audio.PlayOneShot(audioAddScore);
				LevelManager.instance().addScore();
			}
			if(other.tag == "Floor") {
				die();
			}

			// The normal look is restored and the running timeout cancelled first, so the new
			// power-up starts from a clean state with a full duration.
			if(other.tag == "Power Up") {
				powerUpState = other.GetComponent<PowerUp>().state;
				inPowerUp = true;
				resetPlayerSprite();
				StopCoroutine("powerUpTimeout");
				if(powerUpState == PowerUp.powerUps.Fire) {
					changeToFire();
				}
				if(powerUpState == PowerUp.powerUps.Star) {
					changeToStar();
				}
				if(powerUpState == PowerUp.powerUps.Small) {
					changeToBat();
				}
			}
		}
	}

	/// <summary>
	/// Copies the animation, sprite size and collider from the bat object so the player takes the
	/// bat's shape; resetPlayerSprite undoes all of it.
	/// </summary>
	private void changeToBat() {
		GetComponent<UISpriteAnimation>().namePrefix = theBat.GetComponent<UISpriteAnimation>().namePrefix;
		GetComponent<UISprite>().spriteName = theBat.GetComponent<UISprite>().spriteName;
		GetComponent<UISprite>().width = theBat.GetComponent<UISprite>().width;
		GetComponent<UISprite>().height = theBat.GetComponent<UISprite>().height;
		GetComponent<SphereCollider>().center = theBat.GetComponent<SphereCollider>().center;
		GetComponent<SphereCollider>().radius = theBat.GetComponent<SphereCollider>().radius;

		NGUITools.AddChild(gameObject,smokePrefab);
		StartCoroutine("powerUpTimeout");
		audio.PlayOneShot(audioBat);
		LevelManager.instance().muteBGMusic(true);
	}

	private void changeToStar() {
		GetComponent<UISpriteAnimation>().namePrefix = spritePrefixStar;
		GetComponent<UISprite>().spriteName = spritePrefixStar + "_1";
		transform.Find("star effect").gameObject.SetActive(true);
		StartCoroutine("powerUpTimeout");
		audio.PlayOneShot(audioStar);
		LevelManager.instance().muteBGMusic(true);
	}

	/// <summary>
	/// Fire freezes every rigidbody axis and sets LevelManager.speedUp, with its own two-stage
	/// timeout.
	/// </summary>
	private void changeToFire() {
		transform.Find("Fire").gameObject.SetActive(true);
		LevelManager.instance().speedUp = true;
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		StartCoroutine("powerUpFireTimeout");
		audio.PlayOneShot(audioFire);
		LevelManager.instance().muteBGMusic(true);
	}

	/// <summary>
	/// Restores every value the power-ups change, clears speed-up and unmutes the music, so it also
	/// serves as the end of any power-up.
	/// </summary>
	private void resetPlayerSprite() {
		GetComponent<UISpriteAnimation>().namePrefix = spritePrefixNormal;
		GetComponent<UISprite>().spriteName = spritePrefixNormal + "_1";
		GetComponent<UISprite>().width = normalSpriteWidth;
		GetComponent<UISprite>().height = normalSpriteHeight;
		GetComponent<SphereCollider>().center = normalColliderCenter;
		GetComponent<SphereCollider>().radius = normalColliderRadius;

		transform.Find("Fire").GetComponent<UITweener>().enabled = false;
		transform.Find("Fire").GetComponent<UISprite>().alpha = 1;
		transform.Find("Fire").gameObject.SetActive(false);
		transform.Find("star effect").gameObject.SetActive(false);
		rigidbody.constraints = defaultConstraints;
		LevelManager.instance().speedUp = false;
		LevelManager.instance().muteBGMusic(false);
	}



	/// <summary>
	/// Ends star and bat after LevelManager.powerUpTimeout seconds; the bat also gets a smoke puff
	/// when it turns back.
	/// </summary>
	private IEnumerator powerUpTimeout() {
		yield return new WaitForSeconds(LevelManager.instance().powerUpTimeout);
		inPowerUp = false;
		if(powerUpState == PowerUp.powerUps.Small) {
			NGUITools.AddChild(gameObject,smokePrefab);
		}
		resetPlayerSprite();
	}
	
	/// <summary>
	/// Fire lasts the same total time in two halves: after the first, speed-up ends, physics
	/// returns and the Fire tweener runs; after the second, the effect is cleared. A timeout of 6
	/// gives two 3-second halves.
	/// </summary>
	private IEnumerator powerUpFireTimeout() {
		yield return new WaitForSeconds(LevelManager.instance().powerUpTimeout/2);
		LevelManager.instance().speedUp = false;
		transform.Find("Fire").GetComponent<UITweener>().enabled = true;
		rigidbody.constraints = defaultConstraints;
		yield return new WaitForSeconds(LevelManager.instance().powerUpTimeout/2);
		inPowerUp = false;
		resetPlayerSprite();
	}

}
