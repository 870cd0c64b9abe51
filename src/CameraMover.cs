/*
 * Moves the camera between outsidePosition and a per-floor position, advancing one step per frame
 * from Update. MoveIn or MoveInCamera picks the target and sets moveCamera, and MoveOut sets
 * moveCameraOutside. Both moves share lerpStep, which each entry point resets to 0. fatadaBloc is
 * hidden late in the inward move and shown again on the way out.
 */
using UnityEngine;

public class CameraMover : MonoBehaviour {

	private float lerpStep;

	public bool moveCamera;
	public bool moveCameraOutside;
	public bool inside;

	private Vector3 newPos;

	public GameObject fatadaBloc;

	public int currentFloor;
	private float parter = 4.5f;
	private float etaj = 3f;
	private Vector3 outsidePosition = new Vector3(-4.57f, 105f, 90f);
	private Vector3 outsideRotation = new Vector3(30,180f,0);
	private Vector3 insideRotation = new Vector3(3,180f,0);

	private GameObject player;
	private Vector3 defaultPlayerPosition;

	public GameObject wp;
	private bool setPlatesState;
	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player");
		defaultPlayerPosition = player.transform.position;
		setPlatesState = true;
		inside = false;
		transform.position = outsidePosition;
		currentFloor = 20;
		moveCamera = false;
		moveCameraOutside = false;
		fatadaBloc.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		if(moveCamera){
			MoveCameraToPoint();
		}

		if(moveCameraOutside){
			MoveCameraOutside();
		}
	}

	void OnGUI(){

	}

	/// <summary>
	/// Position runs from outsidePosition to newPos, not from where the camera is now. At 1.3 per
	/// second, lerpStep reaches 1 after about 0.77 s. Rotation lerps from the current angles with a
	/// growing t, so it eases in. Only the first arrival enables the elevator plates on
	/// PlayerController.
	/// </summary>
	void MoveCameraToPoint(){
		if(lerpStep > .8){
			fatadaBloc.SetActive(false);
		}

		if(lerpStep < 1){
						lerpStep+=Time.deltaTime * 1.3f;
						transform.position = Vector3.Lerp (outsidePosition, newPos, lerpStep);
						transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, insideRotation, lerpStep);
				} else {
						moveCamera = false;
						inside = true;
						if(setPlatesState){
							setPlatesState = false;
							GetComponent<PlayerController>().canShowElevatorPlates = true;
						}
				}
	}

	void MoveCameraOutside(){
		if(lerpStep > .2){
			fatadaBloc.SetActive(true);
		}

		if (lerpStep < 1) {
			lerpStep+=Time.deltaTime * 0.6f;
			transform.position = Vector3.Lerp(newPos, outsidePosition, lerpStep);
			// Because t is scaled by 2.16, the turn finishes at a lerpStep of about 0.46. The
			// position still takes the full 1/0.6 ≈ 1.67 s.
			transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, outsideRotation, lerpStep * 2.16f);
		} else {
			moveCameraOutside = false;
		}
	}

	public void MoveOut(){
		inside = false;

		lerpStep = 0;

		fatadaBloc.SetActive(true);

		moveCameraOutside = true;
	}

	public void MoveIn(int floor){
		lerpStep = 0;

		MoveInCamera(floor);
	}

	public void MoveInCamera(int Floor){
		lerpStep = 0;
		currentFloor = Floor;
		switch(Floor){
		case 20:
			newPos = new Vector3(transform.position.x, 63.5f, 6f);
			break;
		case 0:
			newPos = new Vector3(transform.position.x, 2f, 6f);
			break;
		default:
			// Example: floor 5 gives y = 3 + 15 = 18. The x value keeps the camera's current x.
			newPos = new Vector3(transform.position.x, 3 + (3 * Floor), 6f);
			break;
		}

		// Floors 16 to 19 stop one unit nearer in z.
		if(Floor > 15 && Floor < 20){
			newPos.z = 5f;
		}

		moveCamera = true;
	}
}
