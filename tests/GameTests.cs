/*
 * Checks the game end to end through the same commands the console host accepts. xUnit makes a new
 * GameTests for each test, and its constructor captures console output and rebuilds the scene, so
 * each test starts at 0.02 s with no run begun. The static instances, object list and console
 * writer are shared, which is why parallel runs are turned off. Assertions read the State line,
 * component fields and the captured 'sound:' lines.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing a player or tester does, then the rules they rest on: each on a fresh
/// scene from example/, run with the start's own commands.
/// </summary>
public class GameTests {
	private readonly StringWriter output = new StringWriter();
	private readonly LevelManager level;
	private readonly Player player;

	public GameTests() {
		System.Console.SetOut(output);
		Scene.Build();
		level = LevelManager.instance();
		player = level.player;
	}

	private static void Run(params string[] commands) {
		// Each command must be accepted; a usage or lookup message fails the test at that command.
		foreach(string command in commands) Assert.Null(Program.Run(command));
	}

	private static string State() {
		return Program.State();
	}

	/// <summary>
	/// Starts a run in which every tower shows its power-up, and waits for the first tower.
	/// </summary>
	private void Play() {
		// A value of 2 makes every tower show its power-up. The tap at 0.02 s starts a 2 s delay,
		// so the first tower comes at 2.02 s, the last frame of this wait.
		level.powerUpFrequency = 2;
		Run("tap", "wait 2");
	}

	private static void Take(PowerUp.powerUps type) {
		// The state is forced before the touch, so the kind taken does not depend on the random
		// changes; the touch reaches the first active object tagged Power Up.
		Object.FindObjectsOfType<PowerUp>()[0].state = type;
		Run("touch Power Up");
	}

	private Transform Child(string name) {
		return player.transform.Find(name);
	}

	[Fact]
	public void StartScreenThenFirstTapStartsTheRunAndJumps() {
		Rigidbody body = player.rigidbody;
		// Before the first tap the player hangs without gravity while its tween runs, and
		// Physics.gravity already holds the level's -1500.
		Assert.False(body.useGravity);
		Assert.True(player.GetComponent<UITweener>().enabled);
		Assert.Equal(-1500, Physics.gravity.y);
		Run("tap");
		Assert.True(body.useGravity);
		Assert.False(player.GetComponent<UITweener>().enabled);
		Assert.Equal(500, body.velocity.y);
	}

	[Fact]
	public void JumpTiltsUpThenNoseDownAndTheSpriteComesBackBelow20() {
		Run("tap");
		// The tap tilts the bird to 30, and the tilt drops by 6 every 0.2 s (10 frames). At 18 it
		// is below 20, and the plain bird animation is back.
		Assert.Contains("rot=30 anim=bird_jump sprite=bird_jump", State());
		Assert.Contains("sound: jump", output.ToString());
		Run("wait 0.2");
		Assert.Contains("rot=24 anim=bird_jump", State());
		Run("wait 0.2");
		Assert.Contains("rot=18 anim=bird ", State());
	}

	[Fact]
	public void TowersComeEveryDelayAndScrollLeft() {
		Run("tap", "wait 2");
		Transform tower = Assert.Single(Object.FindObjectsOfType<Tower>()).transform;
		float lower = tower.Find("Lower Tower").localPosition.y;
		// Heights come in steps of 19.2: the lower block sits between 3 and 12 steps, and the
		// upper block 8 steps (towerGap) above it.
		Assert.InRange(lower, 3 * 19.2f, 12 * 19.2f);
		Assert.Equal(lower + 8 * 19.2f, tower.Find("Upper Tower").localPosition.y, 0.01);
		Assert.Equal(860, tower.localPosition.x);
		Run("wait 1");
		// At speed 300, one second moves the tower from 860 to 560; one more second brings the
		// second tower at 4.02 s.
		Assert.Equal(560, tower.localPosition.x, 0.01);
		Run("wait 1");
		Assert.Equal(2, Object.FindObjectsOfType<Tower>().Length);
	}

	[Fact]
	public void GapScoresAndTheLabelShowsAtMost9999WithNoStaleDigit() {
		Run("tap", "wait 2", "touch tower gap", "touch tower gap");
		Assert.Contains("digits=2___ score=2", State());
		Assert.Contains("sound: score", output.ToString());
		level.scoreLabel.updateScore(12345);
		Assert.Contains("digits=9999", State());
		level.scoreLabel.updateScore(7);
		Assert.Contains("digits=7___", State());
	}

	[Fact]
	public void TowerBlockKillsAndEndsTheRun() {
		Run("tap", "wait 2", "touch tower block");
		Assert.Contains("anim=gameover sprite=gameover_1", State());
		Assert.Equal(500, player.rigidbody.velocity.y);
		Assert.True(player.bomb.activeSelf);
		Assert.Equal(player.transform.localPosition.y, player.bomb.transform.localPosition.y);
		Assert.True(level.scoreBar.activeSelf);
		Assert.Contains("sound: bomb", output.ToString());
		Assert.DoesNotContain("sound: cry", output.ToString());
		Run("wait 0.5");
		Assert.Contains("sound: cry", output.ToString());
		// A running addTowers would have added a tower at 4.02 s. By 4.52 s only the first tower
		// exists, so gameOver stopped it.
		Run("wait 2");
		Assert.Single(Object.FindObjectsOfType<Tower>());
	}

	[Fact]
	public void ScoreBarArrowRunsToTheScoreAndShowCongAddsThePopupASecondLater() {
		Run("tap", "wait 2");
		for(int gap = 0; gap < 50; gap++) Run("touch tower gap");
		Run("touch Floor", "wait 0.5");
		Transform arrow = level.scoreBar.transform.Find("arrow");
		// With 50 points the arrow is at 230 half a second after the crash, and between 460 and
		// 470 two seconds after it.
		Assert.Equal(230, arrow.localPosition.x, 0.01);
		Run("wait 1.5");
		Assert.InRange(arrow.localPosition.x, 460, 470);
		Run("send Score Bar showCong", "wait 0.9");
		Assert.Contains("popups=[]", State());
		Run("wait 0.1");
		Assert.Contains("popups=[Congratulations(Clone)]", State());
	}

	[Fact]
	public void PowerUpChangesAtRandomNeverToFireInEvilModeAndGoesWhenTaken() {
		level.powerUpFrequency = 2;
		// Speed 0 keeps the tower still through 30 s of sampling. The extra 0.02 s adds one frame,
		// so the tower made in the coroutine step also gets its Start, which Engine.Frame runs
		// before coroutines.
		Run("slide Speed 0", "tap", "wait 2.02");
		PowerUp powerUp = Object.FindObjectsOfType<PowerUp>().Single();
		string[] sprites = { "powerup_fire", "powerup_star", "powerup_small" };
		HashSet<PowerUp.powerUps> seen = new HashSet<PowerUp.powerUps>();
		for(int change = 0; change < 30; change++) {
			Run("wait 0.5");
			seen.Add(powerUp.state);
			Assert.Equal(sprites[(int)powerUp.state], powerUp.GetComponent<UISprite>().spriteName);
		}
		// Thirty random samples are expected to hit all three kinds; the sprites array follows the
		// enum order Fire, Star, Small.
		Assert.Equal(3, seen.Count);
		Run("evil");
		for(int change = 0; change < 30; change++) {
			Run("wait 0.5");
			Assert.NotEqual(PowerUp.powerUps.Fire, powerUp.state);
		}
		Take(PowerUp.powerUps.Star);
		Assert.False(powerUp.GetComponent<UISprite>().enabled);
		Run("wait 0.02");
		Assert.Empty(Object.FindObjectsOfType<PowerUp>());
	}

	[Fact]
	public void StarKnocksTheTowersAwayUntilTheTimeout() {
		Play();
		Take(PowerUp.powerUps.Star);
		Assert.Contains("anim=star sprite=star_1", State());
		Assert.Contains("music=muted", State());
		Assert.True(Child("star effect").gameObject.activeSelf);
		Assert.Contains("sound: star", output.ToString());
		Transform tower = Object.FindObjectsOfType<Tower>()[0].transform;
		Run("touch tower block");
		// A touch reaches only the first object tagged tower block, the Lower Tower, so the Upper
		// Tower's contact is sent directly. The two blocks fly apart with opposite spins of -20
		// and 20.
		player.gameObject.SendMessage("OnTriggerEnter", tower.Find("Upper Tower").GetComponent<Collider>());
		Rigidbody lower = tower.Find("Lower Tower").rigidbody;
		Assert.Equal(new Vector3(10, 4, 0), lower.velocity);
		Assert.Equal(-20, lower.angularVelocity.z);
		Assert.Equal(20, tower.Find("Upper Tower").rigidbody.angularVelocity.z);
		Assert.Contains("sound: explode", output.ToString());
		Assert.Contains("anim=star", State());
		Run("wait 6");
		Assert.Contains("anim=bird sprite=bird_1", State());
		Assert.Contains("music=on", State());
		Assert.False(Child("star effect").gameObject.activeSelf);
	}

	[Fact]
	public void FireSpeedsUpAndFreezesForHalfTheTimeoutAndPassesTowers() {
		Play();
		Take(PowerUp.powerUps.Fire);
		Assert.True(Child("Fire").gameObject.activeSelf);
		// Fire runs the world at 300 × 3 = 900 and freezes the player. Both end at half the 6 s
		// timeout, while tower blocks stay harmless for the whole timeout.
		Assert.Equal(900, level.runningSpeed());
		Assert.Equal(RigidbodyConstraints.FreezeAll, player.rigidbody.constraints);
		Run("touch tower block", "wait 3");
		Assert.Equal(300, level.runningSpeed());
		Assert.Equal(RigidbodyConstraints.None, player.rigidbody.constraints);
		Assert.True(Child("Fire").GetComponent<UITweener>().enabled);
		Run("touch tower block");
		Assert.DoesNotContain("gameover", State());
		Run("wait 3");
		Assert.False(Child("Fire").gameObject.activeSelf);
		Run("wait 2");
		Take(PowerUp.powerUps.Fire);
		// A second Fire shows that the floor still ends the run once the frozen 3 s have passed.
		Run("wait 3.2", "touch Floor", "wait 3");
		Assert.Contains("anim=gameover", State());
	}

	[Fact]
	public void SmallTurnsIntoTheBatUntilTheTimeout() {
		Play();
		Take(PowerUp.powerUps.Small);
		Assert.Contains("anim=bat sprite=bat_1", State());
		Assert.Equal(40, player.GetComponent<UISprite>().width);
		Assert.Equal(15, player.GetComponent<SphereCollider>().radius);
		Assert.Equal(1, Object.FindObjectsOfType<Utils>().Count(u => u.name == "Smoke(Clone)"));
		Assert.Contains("sound: bat", output.ToString());
		Assert.Contains("music=muted", State());
		Run("wait 6");
		Assert.Equal(2, Object.FindObjectsOfType<Utils>().Count(u => u.name == "Smoke(Clone)"));
		Assert.Contains("anim=bird sprite=bird_1", State());
		Assert.Equal(80, player.GetComponent<UISprite>().width);
		Assert.Equal(30, player.GetComponent<SphereCollider>().radius);
	}

	[Fact]
	public void RoadTileScrollsSlowerAndSnapsBackFromEitherSide() {
		Transform road = GameObject.Find("Road").transform;
		road.localPosition = Vector3.zero;
		Run("wait 1");
		// The road moves at 0.3 of the speed: 300 × 0.3 × 1 s = 90. From -99, one frame of 1.8
		// passes -100, one tileWidth, and the road snaps to 0. With a negative speed the same
		// happens from 99 past 100.
		Assert.Equal(-90, road.localPosition.x, 0.01);
		road.localPosition = new Vector3(-99, 0, 0);
		Run("wait 0.02");
		Assert.Equal(0, road.localPosition.x);
		level.gameSpeed = -300;
		road.localPosition = new Vector3(99, 0, 0);
		Run("wait 0.02");
		Assert.Equal(0, road.localPosition.x);
	}

	[Fact]
	public void RotateMeTurnsEachPhysicsStep() {
		Run("wait 0.1");
		// Five frames turn the sun to 342 degrees, since Quaternion.Euler wraps the negative angle
		// into 0..360.
		Assert.Equal(360 - 6 * 3, GameObject.Find("Sun").transform.rotation.eulerAngles.z, 0.01);
	}

	[Fact]
	public void SlidersSetTheSettingsAndShowTwoDecimals() {
		Run("slide Gravity 0.25", "slide Jump 0.25", "slide Speed 0.5", "slide TowerDelay 0.125");
		// Each value is slide times maximum: 0.25 × -3000, 0.25 × 1500, 0.5 × 1000 and 0.125 × 10.
		// Physics.gravity keeps -1500 until a restart.
		Assert.Equal(new[] { -750, 375, 500, 1.25f }, new[] { level.gravity, level.jumpVelocity, level.gameSpeed, level.towerDelay });
		Assert.Equal("-750.00", GameObject.Find("Gravity").transform.Find("Value").GetComponent<UILabel>().text);
		Assert.Equal(-1500, Physics.gravity.y);
	}

	[Fact]
	public void RestartSetsUpTheNextRunWithTheSlidersGravity() {
		Run("tap", "wait 2", "touch tower gap", "touch tower block", "slide Gravity 0.25", "wait 1", "send LevelManager restart");
		Assert.Contains("y=150 rot=0 anim=bird sprite=bird_1 digits=0___ score=0 towers=[]", State());
		Assert.False(level.scoreBar.activeSelf);
		Assert.Equal(Vector3.zero, player.rigidbody.velocity);
		// The slide made after the crash reaches Physics.gravity only through restart. A y that
		// stays at 150 for a second shows gravity is off again until the next tap.
		Assert.Equal(-750, Physics.gravity.y);
		Run("wait 1");
		Assert.Contains("y=150", State());
		Run("tap");
		Assert.Equal(500, player.rigidbody.velocity.y);
	}

	[Fact]
	public void EventHandlersAndHelpers() {
		Run("tap", "touch Floor", "wait 0.5");
		UITweener tween = player.bomb.GetComponent<UITweener>();
		// The bomb tween has duration 1, so half a second after the crash it is halfway.
		Assert.Equal(0.5, tween.progress, 0.01);
		tween.enabled = false;
		Run("send Bomb resetTweenAndInactive");
		Assert.False(player.bomb.activeSelf);
		Assert.Equal(0, tween.progress);
		Assert.True(tween.enabled);
		NGUITools.AddChild(level.UIRoot, player.smokePrefab);
		Run("send Smoke(Clone) destroyMe");
		Assert.Null(GameObject.Find("Smoke(Clone)"));
		player.bomb.GetComponent<Utils>().targetGameObject = NGUITools.AddChild(level.UIRoot, player.smokePrefab);
		player.bomb.SendMessage("destroyTargetGameObject");
		Assert.Contains("popups=[]", State());
		player.gameObject.SendMessage("PlayOneShot", player.audioFire);
		Assert.Contains("sound: fire", output.ToString());
		Assert.Equal(3, Enumerable.Range(0, 100).Select(i => Utils.GetRandomEnum<PowerUp.powerUps>()).Distinct().Count());
		Utils.destroyGameObjectsWithTag("Floor");
		Assert.Equal("no active object tagged 'Floor'", Program.Run("touch Floor"));
	}

	[Fact]
	public void PlayerIgnoresTouchesOutsideARunAndHoldsItsTiltAt315() {
		Run("touch Floor", "wait 0.1");
		Assert.Contains("y=150 rot=0 anim=bird sprite=bird_1", State());
		Assert.False(player.bomb.activeSelf);
		Run("tap", "wait 3");
		// Three seconds of falling tilt the bird no further than 315. Once the floor has ended the
		// run, touching a gap adds no point.
		Assert.Contains("rot=315", State());
		Run("touch Floor", "touch tower gap");
		Assert.Contains("anim=gameover sprite=gameover_1 digits=0___ score=0", State());
	}

	[Fact]
	public void SmallDiesOnATowerAndASecondPowerUpEndsTheFirstsLook() {
		Play();
		Take(PowerUp.powerUps.Star);
		Take(PowerUp.powerUps.Small);
		Assert.False(Child("star effect").gameObject.activeSelf);
		Assert.Contains("anim=bat", State());
		Run("touch tower block");
		Assert.Contains("anim=gameover", State());
		Assert.Contains("music=on", State());
		Assert.Equal(80, player.GetComponent<UISprite>().width);
	}

	[Fact]
	public void TowerHidesThePowerUpAtANegativeFrequencyShowsItAt2AndGoesPastMinus900() {
		level.powerUpFrequency = -1;
		Run("tap", "wait 2");
		Tower first = Assert.Single(Object.FindObjectsOfType<Tower>());
		Assert.False(first.transform.Find("PowerUp").gameObject.activeSelf);
		level.powerUpFrequency = 2;
		Run("wait 2");
		Assert.True(Object.FindObjectsOfType<Tower>()[1].transform.Find("PowerUp").gameObject.activeSelf);
		Run("wait 4");
		Assert.False(first.gameObject.activeInHierarchy);
		// The first tower has moved 300 × 6 = 1800 to -940 by 8.02 s and is gone; no tower remains
		// left of -900.
		Assert.All(Object.FindObjectsOfType<Tower>(), tower => Assert.True(tower.transform.localPosition.x >= -900));
	}

	[Fact]
	public void ScoreBarStopsAt920AndItsPopupsComeOnceOverTwoGameOvers() {
		for(int run = 0; run < 2; run++) {
			// Restart does not clear UI Root, so the exact two-name popup list on the second pass
			// shows neither popup was added again. 100 points pin the arrow at 920.
			Run("send LevelManager restart", "tap", "wait 2");
			for(int gap = 0; gap < 100; gap++) Run("touch tower gap");
			Run("touch Floor", "wait 3");
			Assert.Contains("arrow=920 popups=[Congratulations(Clone) Evil Unlocked(Clone)]", State());
		}
	}
}
