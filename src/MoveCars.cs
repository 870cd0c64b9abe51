/*
 * Moves a car along x in a loop, with bounds scaled by direction. Direction 1 runs from -150
 * toward 200 and wraps at 160. Direction -1 runs from 150 toward -200 and wraps at -160.
 */
using UnityEngine;

public class MoveCars : MonoBehaviour {

	Vector3 endPosition;
	Vector3 startPosition;

	public int direction;
	public float speed;

	// Use this for initialization
	void Start () {
		startPosition = endPosition = gameObject.transform.position;

		startPosition.x = -150 * direction;
		endPosition.x = 200 * direction;
	}
	
	// Update is called once per frame
	void Update () {
		if (direction == 1) {
			if (gameObject.transform.position.x < 160f) {
				// Each frame covers speed times deltaTime of the remaining distance, so the car
				// slows as it goes. The 200 target lies past the 160 wrap point.
				gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, endPosition, speed * Time.deltaTime);
			} else {
				gameObject.transform.position = startPosition;
			}
		} else {
			if (gameObject.transform.position.x > (-160f)) {
				gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, endPosition, speed * Time.deltaTime);
			} else {
				gameObject.transform.position = startPosition;
			}
		}
	}
}
