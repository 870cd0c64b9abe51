/*
 * While moveToPoint is set, walks playerObject toward floorWaypoints[currentWaypoint] at 3 units
 * per second. findNewWaypoint picks a random index different from the current one and sets the
 * flag.
 */
using UnityEngine;
using System.Collections;

public class MoveCharacter : MonoBehaviour {

	public Transform[] listOfFloors;
	public Transform[] floorWaypoints;
	public Transform playerObject;

	public int currentWaypoint;
	
	public bool moveToPoint;
	// Use this for initialization
	void Start () {

	}

	void OnGUI(){

	}

	void MoveToPoint(Transform point){

	}

	IEnumerator findNewWaypoint(){
		int newWaypoint = Random.Range(0, floorWaypoints.Length);
		while(newWaypoint == currentWaypoint){
			newWaypoint = Random.Range(0, floorWaypoints.Length);
		}
		currentWaypoint = newWaypoint;

		moveToPoint = true;
		yield return new WaitForEndOfFrame();
	}

	// Update is called once per frame
	void Update () {
		if (moveToPoint) {
			playerObject.position = Vector3.MoveTowards (playerObject.position, floorWaypoints [currentWaypoint].position, 3f * Time.deltaTime);
			// MoveTowards lands exactly on the target once it is within one step, so the exact
			// comparison ends the walk.
			if(playerObject.position == floorWaypoints [currentWaypoint].position){
				moveToPoint = false;
			}
		}
	}
}
