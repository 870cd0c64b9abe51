/*
 * Moves the object along x from -150 toward 200 at 10 units per second and jumps back to -150 once
 * x reaches 160. Meanwhile the child elice turns 30 degrees every frame, with no frame-time
 * scaling.
 */
using UnityEngine;

public class HelicopterHandler : MonoBehaviour {

	Vector3 endPosition;
	Vector3 startPosition;
	private Transform elice;
	// Use this for initialization
	void Start () {
		elice = gameObject.transform.FindChild("elice").transform;
		startPosition = endPosition = gameObject.transform.position;

		startPosition.x = -150f;
		endPosition.x = 200f;
	}
	
	// Update is called once per frame
	void Update () {
		elice.Rotate(Vector3.forward, 30f);

		if (gameObject.transform.position.x < 160f) {
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, endPosition, 10f * Time.deltaTime);
		} else {
			gameObject.transform.position = startPosition;
		}
	}
}
