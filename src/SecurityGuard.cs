/*
 * Makes a guard idle or pace between two waypoints. A self-restarting coroutine waits three
 * seconds, then randomly either keeps idling or turns toward the other waypoint and sets
 * walkToPoint. Update then moves the guard at 0.4 units per second until it arrives, and restarts
 * the coroutine there.
 */
using UnityEngine;
using System.Collections;

public class SecurityGuard : MonoBehaviour {
	[SerializeField]
	private GameObject[] waypoints;
	private bool walkToPoint = false;
	private GameObject pointToReach;

	// Use this for initialization
	void Start () {
		// Unparented, the waypoints stay put in the world while the guard moves.
		waypoints[0].transform.parent = null;
		waypoints[1].transform.parent = null;

		// walk towards the first waypoint
		pointToReach = waypoints[0];

		GetComponent<Animation>().Play("Idle");

		StartCoroutine("changeAnimation");
	}
	
	// Update is called once per frame
	void Update () {
		if (walkToPoint == true) {
			transform.position = Vector3.MoveTowards (transform.position, pointToReach.transform.position, 0.4f * Time.deltaTime);

			// Exact equality is reached because MoveTowards lands on the target once the remaining
			// distance is under one step.
			if (transform.position == pointToReach.transform.position) {
				walkToPoint = false;

				GetComponent<Animation>().Play("Idle");

				StartCoroutine("changeAnimation");
			}
		}
	}


	IEnumerator changeAnimation (){
		yield return new WaitForSeconds (3f);

		// The integer overload excludes 2, so this is 0 or 1.
		int randomState = Random.Range(0,2);

		switch (randomState) {
		case 0:
			// idle
			GetComponent<Animation>().Play("Idle");

			// Only the idle branch restarts the cycle; the walk branch leaves it to Update on
			// arrival.
			StartCoroutine("changeAnimation");
			break;
		case 1:
			// walk
			if (pointToReach == waypoints[0]) {
				pointToReach = waypoints[1];
			} else {
				pointToReach = waypoints[0];
			}

			GetComponent<Animation>().Play("Walk");
			transform.LookAt (pointToReach.transform.position);

			walkToPoint = true;
			break;
		}
	}
}
