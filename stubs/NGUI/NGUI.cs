// Stand-in for the NGUI toolkit's widgets and helpers that the scripts call: they hold their values
// and nothing is drawn. Sprites are names only.
using UnityEngine;

public class UISprite : MonoBehaviour {
	public string spriteName;
	public int width;
	public int height;
	public float alpha = 1;
}

public class UISpriteAnimation : MonoBehaviour {
	public string namePrefix;
}

public class UITweener : MonoBehaviour {
	public float duration = 1;
	/// <summary>
	/// From 0 at the start to 1 at the end.
	/// </summary>
	public float progress;

	void Update() {
		progress = Mathf.Min(1, progress + Time.deltaTime / duration);
	}

	public void ResetToBeginning() {
		progress = 0;
	}
}

public class UISlider : MonoBehaviour {
	public float value;
}

public class UILabel : MonoBehaviour {
	public string text;
}

public static class NGUITools {
	/// <summary>
	/// An active copy of the prefab, as a child of parent.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject child = Object.Instantiate(prefab);
		child.transform.parent = parent.transform;
		child.SetActive(true);
		return child;
	}
}
