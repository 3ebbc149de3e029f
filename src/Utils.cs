/*
 * Static helpers for picking a random enum value and destroying objects by tag, plus instance
 * methods that destroy this or a target object, or deactivate it and rewind its tweens.
 */
using UnityEngine;

public class Utils : MonoBehaviour {
	public GameObject targetGameObject;

	public static T GetRandomEnum<T>(){
		System.Array values = System.Enum.GetValues(typeof(T));
		// The integer Range excludes the max, so each index of the values array is equally likely.
		return (T)values.GetValue(UnityEngine.Random.Range(0,values.Length));
	}
	
	public static void destroyGameObjectsWithTag(string tag) {
		GameObject[] gameObjects =  GameObject.FindGameObjectsWithTag(tag);
		foreach(GameObject go in gameObjects) {
			Destroy(go);
		}
	}

	public void destroyMe() {
		Destroy(gameObject);
	}

	public void destroyTargetGameObject() {
		Destroy(targetGameObject);
	}

	/// <summary>
	/// The tweens are rewound and re-enabled after deactivation, so they play from the start when
	/// the object is next activated.
	/// </summary>
	public void resetTweenAndInactive() {
		gameObject.SetActive(false);
		foreach(UITweener tween in GetComponents<UITweener>()) {
			tween.ResetToBeginning();
			tween.enabled = true;
		}
	}
}
