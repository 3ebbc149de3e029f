using UnityEngine;

/// <summary>
/// What lasts across runs: evil mode, and whether its unlock has been shown.
/// </summary>
public class GameState {
	public bool isEvil;
	public bool evilUnlockedShown;
}

public class GameController : MonoBehaviour {
	private static GameController theInstance;
	public GameState gameState = new GameState();

	void Awake() {
		theInstance = this;
	}

	public static GameController instance() {
		return theInstance;
	}
}
