/*
 * Scrolls a road tile left at a fraction of the level's running speed and snaps it back to x=0
 * once it has moved a full tileWidth, so the strip loops.
 */
using UnityEngine;

public class RoadTile : MonoBehaviour {

	public float tileWidth = 0;
	public float speedReduction = .3f;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// With running speed 200 and reduction 0.3, the tile moves 60 units per second.
		float move = Time.deltaTime * -LevelManager.instance().runningSpeed() * speedReduction;
		transform.localPosition = new Vector3(transform.localPosition.x + move,transform.localPosition.y, transform.localPosition.z);
		if(transform.localPosition.x <= -tileWidth || transform.localPosition.x >= tileWidth) {
			transform.localPosition = new Vector3(0,transform.localPosition.y, transform.localPosition.z);
		}
	}
}
