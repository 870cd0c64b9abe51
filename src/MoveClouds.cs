/*
 * Moves a cloud along x from -150 toward 200 at 2 units per second and snaps it back to -150 once
 * x reaches 160.
 */
using UnityEngine;

public class MoveClouds : MonoBehaviour {

	Vector3 endPosition;
	Vector3 startPosition;
	// Use this for initialization
	void Start () {
		startPosition = endPosition = gameObject.transform.position;
		startPosition.x = -150f;
		endPosition.x = 200f;
	}
	
	// Update is called once per frame
	void Update () {
		if (gameObject.transform.position.x < 160f) {
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, endPosition, 2f * Time.deltaTime);
		} else {
			gameObject.transform.position = startPosition;
		}
	}
}
