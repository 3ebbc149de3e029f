using UnityEngine;

public class RotateMe : MonoBehaviour {
	public float speed = -3;

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Runs once per physics step, not per second. With a 0.02s step, -3 gives -150 degrees per
	/// second.
	/// </summary>
	void FixedUpdate () {
		transform.Rotate(new Vector3(0,0,speed));
	}
}
