/*
 * Drives the game from text. Main builds the scene once, then hands each input line to Run, which
 * turns a command into a call that input, physics or UI would make, or into frames of
 * Engine.Frame. On success Run returns null and Main prints State, a line read back from the live
 * objects; on failure Main prints Run's message instead. Every lookup goes through GameObject.Find
 * or tags, so only objects active in the hierarchy are seen.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: builds the scene, then runs the game on commands typed one a line, doing what the
/// engine's input, physics and UI events would. After each command it prints one line of state.
/// </summary>
public static class Program {
	public static void Main() {
		Scene.Build();
		string line;
		while((line = System.Console.ReadLine()) != null) {
			System.Console.WriteLine(Run(line) ?? State());
		}
	}

	/// <summary>
	/// Runs one command: null when done, else the line that says what is wrong with it.
	/// </summary>
	public static string Run(string line) {
		// RemoveEmptyEntries leaves a blank line with no first word, so the switch falls through
		// to the usage message.
		string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		string rest = string.Join(" ", words.Skip(1));
		GameObject player = GameObject.Find("Player");
		float number;
		switch(words.FirstOrDefault()) {
		case "tap":
			player.GetComponent<Player>().jump();
			return null;
		case "wait":
			if(!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) break;
			// The frame count is seconds over the 0.02 s frame, rounded: wait 0.5 runs 25 frames
			// and wait 2 runs 100. A zero or negative time runs none.
			for(int frame = 0; frame < System.Math.Round(number / Engine.frameTime); frame++) Engine.Frame();
			return null;
		case "touch":
			GameObject target = GameObject.FindGameObjectsWithTag(rest).FirstOrDefault();
			if(target == null) return "no active object tagged '" + rest + "'";
			// Each side gets OnTriggerEnter with the other's collider, as a contact would deliver
			// it. Only the first active object with the tag is touched, and objects without the
			// method are skipped quietly.
			player.SendMessage("OnTriggerEnter", target.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnTriggerEnter", player.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
			return null;
		case "slide":
			if(words.Length != 3 || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out number)) break;
			GameObject slider = GameObject.Find(words[1]);
			if(slider == null || slider.GetComponent<UISlider>() == null) return "no slider named '" + words[1] + "'";
			slider.GetComponent<UISlider>().value = number;
			slider.SendMessage("OnChange");
			return null;
		case "send":
			if(words.Length < 3) break;
			// Every word between the command and the last one forms the name, so 'send Score Bar
			// showCong' finds 'Score Bar'. This SendMessage requires a receiver, so an unknown
			// method prints a line.
			string name = string.Join(" ", words.Skip(1).Take(words.Length - 2));
			GameObject receiver = GameObject.Find(name);
			if(receiver == null) return "no active object named '" + name + "'";
			receiver.SendMessage(words.Last());
			return null;
		case "evil":
			GameController.instance().gameState.isEvil = true;
			return null;
		}
		return "can't read '" + line + "': try tap, wait SECONDS, touch TAG, slide NAME VALUE, send OBJECT METHOD, evil";
	}

	public static string State() {
		Transform player = GameObject.Find("Player").transform;
		LevelManager level = LevelManager.instance();
		// Digit_1 to Digit_4 are read in order, and a blank sprite name shows as '_', so a score
		// of 2 reads '2___'.
		string digits = string.Concat(Enumerable.Range(1, 4).Select(i => GameObject.Find("Digit_" + i).GetComponent<UISprite>().spriteName).Select(d => d == "" ? "_" : d));
		GameObject bar = GameObject.Find("Score Bar");
		Transform root = level.UIRoot.transform;
		return System.FormattableString.Invariant($"t={Time.time:0.00} y={player.localPosition.y:0.#} rot={player.rotation.eulerAngles.z:0.#}")
			+ " anim=" + player.GetComponent<UISpriteAnimation>().namePrefix + " sprite=" + player.GetComponent<UISprite>().spriteName
			+ " digits=" + digits + " score=" + level.currentScore()
			+ " towers=[" + string.Join(" ", Object.FindObjectsOfType<Tower>().Select(t => t.transform.localPosition.x.ToString("0", CultureInfo.InvariantCulture))) + "]"
			+ " powerups=[" + string.Join(" ", Object.FindObjectsOfType<PowerUp>().Select(p => p.state)) + "]"
			+ " music=" + (level.audio.mute ? "muted" : "on")
			+ (bar == null ? "" : " arrow=" + bar.transform.Find("arrow").localPosition.x.ToString("0", CultureInfo.InvariantCulture))
			+ " popups=[" + string.Join(" ", Enumerable.Range(0, root.childCount).Select(i => root.GetChild(i).name)) + "]";
	}
}
