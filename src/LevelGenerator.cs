/*
 * Drives one elevator door. It slides its two child panels open and shut, spawns a floor label and
 * a waypoint marker under itself, and picks a random destination floor. On request it finds the
 * entrance waypoint of the matching elevator on that floor. Other code steers it by setting the
 * one-shot flags saveLiftState, checkElevatorNumbers and generateWaypoints, or by starting
 * openAndCloseDoors. Update consumes each flag on the next frame. The label shows only while the
 * camera is inside on this door's floor.
 */
using UnityEngine;
using System.Collections;

public class LevelGenerator : MonoBehaviour {

	public int nextFloor;
	public int floor;

	public Transform Player;
	public GameObject floorText;
	public GameObject go;
	public GameObject liftPoint;
	public GameObject liftWaypoint;
	public Transform nextWaypoint;

	public Transform leftDoor;
	public Transform rightDoor;
	public TextMesh thisTextMesh;
	public Transform goodText;

	public bool openDoors;
	public bool closeDoors;
	private bool walkToPoint;

	public float lerpTime;

	public Vector3 initialLeftPos;
	public Vector3 initialRightPos;
	public Vector3 openedLeftPos;
	public Vector3 openedRightPos;

	public bool canShowLiftNumber;
	public bool generateWaypoints;
	public bool saveLiftState;
	public bool doorsOpened;


	public GameObject outOfOrderObject;

	public bool checkElevatorNumbers;
	public int doorNumberOnLevel;

	// Use this for initialization
	void Start () {
		canShowLiftNumber = false;
		saveLiftState = false;
		generateWaypoints = false;
		openDoors = false;
		closeDoors = false;
		doorsOpened = false;
		lerpTime = 0;

		// Children 0 and 1 must be the left and right panels.
		leftDoor = transform.GetChild(0);
		rightDoor = transform.GetChild(1);

		openedLeftPos = initialLeftPos = leftDoor.localPosition;
		openedRightPos = initialRightPos = rightDoor.localPosition;

		// The opened position triples the closed local x, so a closed x of 0.2 opens to 0.6. Y and
		// z stay the same.
		openedLeftPos.x *= 3;
		openedRightPos.x *= 3;

		go = Instantiate(floorText, Vector3.zero, floorText.transform.rotation) as GameObject;
		liftWaypoint = Instantiate(liftPoint, Vector3.zero, Quaternion.Euler(-90f, -180f, 0f)) as GameObject;

		go.transform.parent = transform;

		liftWaypoint.transform.parent = transform;
		liftWaypoint.transform.localPosition = new Vector3(0,-.015f, -.011f);
		liftWaypoint.transform.GetChild(0).localPosition = new Vector3(0, -200, 0);

		go.transform.localEulerAngles = new Vector3(-90, 180, 0);
		go.transform.localScale = new Vector3(1,1,1) * 0.00015f;

		// The name from character 8 on is parsed as the lift index, with five doors per floor.
		// Index 37 gives floor 7 and door 2.
		int lift = int.Parse(transform.name.Substring(8));

		floor = int.Parse(transform.name.Substring(8))/5;

		// Range is 0 to 19, never the door's own floor.
		nextFloor =  Random.Range(0, 20);
		while(nextFloor == floor){
			nextFloor =  Random.Range(0, 20);
		}

		// Sets the label's local z offset for each floor; floors not listed use 0.016.
		switch(floor){
		case 20:
			go.transform.localPosition = new Vector3(0, 0, 0.0185f);
			break;
		case 6:
		case 11:
		case 13:
		case 15:
			go.transform.localPosition = new Vector3(0, 0, 0.0165f);
			break;
		case 4:
			go.transform.localPosition = new Vector3(0, 0, 0.0161f);
			break;
		case 1:
		case 10:
		case 17:
		case 18:
			go.transform.localPosition = new Vector3(0, 0, 0.0156f);
			break;
		case 12:
			go.transform.localPosition = new Vector3(0, 0, 0.015f);
			break;
		default:
			go.transform.localPosition = new Vector3(0, 0, 0.016f);
			break;
		}


		int doorNumber = lift % 5;
		doorNumberOnLevel = doorNumber;
		// The target index is the same door position on the destination floor. For example,
		// nextFloor 12 with door 2 gives 62.
		int numberOnLevel = nextFloor * 5 + doorNumber;

		string liftName = "Usa lift";
		if(numberOnLevel < 10){
			liftName = liftName + "00" + numberOnLevel;
		}
		else if(numberOnLevel < 100){
			liftName = liftName + "0" + numberOnLevel;
		}
		else{
			liftName = liftName + numberOnLevel;
		}
		thisTextMesh = go.transform.GetComponent<TextMesh>();
		thisTextMesh.text = nextFloor.ToString();
		thisTextMesh.tabSize = 4f;
	}

	void OnGUI(){
	}

	// Update is called once per frame
	void Update () {
		if (Camera.main.GetComponent<CameraMover> ().inside && Camera.main.GetComponent<CameraMover> ().currentFloor == floor && canShowLiftNumber) {
			thisTextMesh.GetComponent<Renderer>().enabled = true;
		} else {
			thisTextMesh.GetComponent<Renderer>().enabled = false;
		}

		if (saveLiftState) {
			saveLiftState = false;
			
			// Marks this door as used, under a key made from its name and Generator3.levelIndex.
			PlayerPrefs.SetInt(name + " Active " + Generator3.levelIndex, 1);
		}

		if (checkElevatorNumbers) {
			checkElevatorNumbers = false;
			canShowLiftNumber = false;
		}

		if (openDoors) {
			OpenDoors();
		}

		if(closeDoors){
			CloseDoors();
		}

		if (generateWaypoints) {
			generateWaypoints = false;

			int lift = int.Parse(transform.name.Substring(8));
			
			floor = int.Parse(transform.name.Substring(8))/5;
			
			int doorNumber = lift % 5;
			int numberOnLevel = nextFloor * 5 + doorNumber;
			
			string liftName = "Usa lift";
			// Pads the index to three digits, so 62 becomes Usa lift062.
			if(numberOnLevel < 10){
				liftName = liftName + "00" + numberOnLevel;
			}
			else if(numberOnLevel < 100){
				liftName = liftName + "0" + numberOnLevel;
			}
			else{
				liftName = liftName + numberOnLevel;
			}
			if(numberOnLevel > -1){
				StartCoroutine(findNextWaypoint(liftName));
			}
		}
	}

	public IEnumerator openAndCloseDoors(float distance){
		// Distance is cast to int only to choose the case. Values below 1 become 1, 6 and 8 are
		// halved, and all others are divided by 1.5. The doors then stay open for 1.5 times the
		// result: 9 waits 9 s, 6 waits 4.5 s and 0.5 waits 1.5 s.
		switch((int)distance){
		case 0:
			distance = 1;
			break;
		case 6:
			distance /= 2;
			break;
		case 8:
			distance /= 2;
			break;
		default:
			distance /= 1.5f;
			break;
		}
		lerpTime = 0f;
		openDoors = true;
		yield return new WaitForSeconds(distance * 1.5f);
		// Resetting lerpTime restarts the shared timer for the closing move.
		closeDoors = true;
		lerpTime = 0f;
	}

	void OpenDoors(){
		// Opening takes about one second, since lerpTime advances by frame time.
		if (lerpTime < 1) {
			leftDoor.localPosition = Vector3.Lerp (initialLeftPos, openedLeftPos, lerpTime);
			rightDoor.localPosition = Vector3.Lerp (initialRightPos, openedRightPos, lerpTime);

			lerpTime += Time.deltaTime;
		} else {
			openDoors = false;
		}
	}

	void CloseDoors(){
		if (lerpTime < 1) {
			// Lerps from the current position with a growing t, so the panels ease into their
			// closed positions.
			leftDoor.localPosition = Vector3.Lerp (leftDoor.localPosition, initialLeftPos, lerpTime);
			rightDoor.localPosition = Vector3.Lerp (rightDoor.localPosition, initialRightPos, lerpTime);
				
			lerpTime += Time.deltaTime;
		} else {
			closeDoors = false;
		}
	}

	/// <summary>
	/// Polls once per frame until the target lift has an entrance(Clone) child. It then takes that
	/// child's first child as nextWaypoint.
	/// </summary>
	IEnumerator findNextWaypoint(string liftName){
		while(GameObject.Find(liftName).transform.FindChild("entrance(Clone)") == null){
			yield return null;
		}
		nextWaypoint = GameObject.Find(liftName).transform.FindChild("entrance(Clone)").GetChild(0).transform;
	}
}
