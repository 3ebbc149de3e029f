/*
 * Builds the whole scene in code: Build clears the engine, creates each object with its name, tag,
 * components and tuning values, then runs one frame so that Start is called. Add, Sprite, Effect
 * and Clip are helpers for the shapes it repeats. Order matters because AddComponent on an active
 * object calls Awake at once, while fields set after it are only in place from Start on.
 */
using UnityEngine;

/// <summary>
/// The host's part: the scene that the engine would load, built in code with the objects, names,
/// tags, components and values that the scripts read. Sprites and clips are names only (missing art
/// is a blank placeholder), and prefabs are inactive templates.
/// </summary>
public static class Scene {
	public static void Build() {
		// Drops the objects, coroutines and clock of any earlier build, so each build starts from
		// time 0.
		Engine.NewScene();
		// The object is created active, so its Awake runs here and GameController.instance() is
		// set before any later script asks for it.
		new GameObject("GameController").AddComponent<GameController>();
		GameObject level = new GameObject("LevelManager");
		level.AddComponent<AudioSource>();
		LevelManager levelManager = level.AddComponent<LevelManager>();
		// The tests measure against these values: gravity -1500 and jump 500 for the player, speed
		// 300 moving a tower 300 to the left each second, and a new tower every 2 seconds.
		levelManager.gravity = -1500;
		levelManager.jumpVelocity = 500;
		levelManager.gameSpeed = 300;
		levelManager.towerDelay = 2;
		levelManager.powerUpTimeout = 6;
		levelManager.speedUpFactor = 3;
		levelManager.powerUpFrequency = 5;
		levelManager.towerLowest = 3;
		levelManager.towerHighest = 12;
		levelManager.towerGap = 8;
		levelManager.UIRoot = new GameObject("UI Root");

		GameObject player = Add("Player", null, "Player");
		player.transform.localPosition = new Vector3(-200, 150, 0);
		Sprite(player, "bird", 80, 60, 30);
		player.AddComponent<Rigidbody>();
		player.AddComponent<AudioSource>();
		player.AddComponent<UITweener>();
		// Fire and star effect are inactive children that exist before Player is added, so they
		// are there when its Awake runs. The prefixes, prefabs and clips below are assigned after
		// AddComponent, so they are in place for Start but not for Awake.
		GameObject fire = Add("Fire", player, active: false);
		fire.AddComponent<UISprite>();
		fire.AddComponent<UITweener>();
		Add("star effect", player, active: false);
		Player script = levelManager.player = player.AddComponent<Player>();
		script.spritePrefixNormalJump = "bird_jump";
		script.spritePrefixStar = "star";
		script.spritePrefixStarJump = "star_jump";
		script.spritePrefixGameover = "gameover";
		// The bat is an inactive template. While Small is on, the tests expect the player to take
		// its 40-wide sprite and its 15-radius collider.
		script.theBat = Sprite(Add("Bat", null, active: false), "bat", 40, 30, 15);
		script.smokePrefab = Effect("Smoke");
		script.bomb = Effect("Bomb");
		script.audioJump = Clip("jump");
		script.audioPowerup = Clip("powerup");
		script.audioStar = Clip("star");
		script.audioExplode = Clip("explode");
		script.audioBomb = Clip("bomb");
		script.audioCry = Clip("cry");
		script.audioAddScore = Clip("score");
		script.audioFire = Clip("fire");
		script.audioBat = Clip("bat");

		// The tower prefab stays inactive, so its blocks, gap and power-up are hidden from tag
		// searches and physics until NGUITools.AddChild makes an active copy.
		GameObject tower = levelManager.towerPrefab = Add("Tower", null, active: false);
		tower.AddComponent<Tower>();
		foreach(string block in new[] { "Lower Tower", "Upper Tower" }) {
			GameObject blockObject = Add(block, tower, "tower block");
			blockObject.AddComponent<Collider>();
			blockObject.AddComponent<Rigidbody>().useGravity = false;
		}
		GameObject powerUp = Add("PowerUp", tower, "Power Up");
		PowerUp powerUpScript = powerUp.AddComponent<PowerUp>();
		powerUpScript.spriteFire = "powerup_fire";
		powerUpScript.spriteStar = "powerup_star";
		powerUpScript.spriteSmall = "powerup_small";
		powerUp.AddComponent<UISprite>();
		powerUp.AddComponent<Collider>();
		Add("Gap", tower, "tower gap").AddComponent<Collider>();

		Add("Floor", null, "Floor").AddComponent<Collider>();
		Add("Road").AddComponent<RoadTile>().tileWidth = 100;
		Add("Sun").AddComponent<RotateMe>();

		GameObject label = Add("ScoreLabel");
		for(int digit = 1; digit <= 4; digit++) {
			Add("Digit_" + digit, label).AddComponent<UISprite>();
		}
		levelManager.scoreLabel = label.AddComponent<ScoreLabel>();
		GameObject bar = levelManager.scoreBar = Add("Score Bar", null, active: false);
		Add("arrow", bar);
		ScoreBar scoreBar = bar.AddComponent<ScoreBar>();
		scoreBar.congPrefab = Add("Congratulations", null, active: false);
		scoreBar.congPrefab.AddComponent<Utils>();
		scoreBar.unlockPrefab = Add("Evil Unlocked", null, active: false);
		scoreBar.unlockPrefab.AddComponent<Utils>();

		// Gravity pulls down, so its slider runs from 0 to a negative maximum.
		float[] maxValues = { -3000, 1500, 1000, 10 };
		// There is one slider per Sliders.configs value, named after it. maxValues is indexed by
		// the enum's number, so the array needs a maximum for each value in enum order. The tests
		// expect a slide to set value times maximum; for example, 0.25 on Gravity gives -750.
		foreach(Sliders.configs config in System.Enum.GetValues(typeof(Sliders.configs))) {
			GameObject slider = Add(config.ToString());
			slider.AddComponent<UISlider>();
			Add("Value", slider).AddComponent<UILabel>();
			Sliders sliders = slider.AddComponent<Sliders>();
			sliders.config = config;
			sliders.maxValue = maxValues[(int)config];
		}
		// The first frame: every script's Start runs.
		Engine.Frame();
	}

	/// <summary>
	/// The tag is set before the object is parented, and an object that starts out active and has
	/// no other components wakes nothing when SetActive is called here.
	/// </summary>
	private static GameObject Add(string name, GameObject parent = null, string tag = "Untagged", bool active = true) {
		GameObject gameObject = new GameObject(name) { tag = tag };
		gameObject.SetActive(active);
		if(parent != null) gameObject.transform.parent = parent.transform;
		return gameObject;
	}

	private static GameObject Sprite(GameObject gameObject, string prefix, int width, int height, float radius) {
		UISprite sprite = gameObject.AddComponent<UISprite>();
		sprite.spriteName = prefix + "_1";
		sprite.width = width;
		sprite.height = height;
		gameObject.AddComponent<UISpriteAnimation>().namePrefix = prefix;
		gameObject.AddComponent<SphereCollider>().radius = radius;
		return gameObject;
	}

	private static GameObject Effect(string name) {
		GameObject effect = Add(name, null, active: false);
		effect.AddComponent<UITweener>();
		effect.AddComponent<Utils>();
		return effect;
	}

	private static AudioClip Clip(string name) {
		return new AudioClip { name = name };
	}
}
