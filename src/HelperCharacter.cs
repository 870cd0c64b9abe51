/*
 * Builds a hint for each elevator on this helper's floor and picks one at random into
 * messageToDisplay. It uses the floor and nextFloor values that LevelGenerator assigns to each
 * Elevator-tagged object.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelperCharacter : MonoBehaviour {

	public int floor;
	public List<string> messages;
	int messageIndex;
	public string messageToDisplay;

	List<GameObject> goodElevators;
	GameObject mainCam;

	// Use this for initialization
	void Start () {
		messageIndex = -1;
		mainCam = GameObject.FindGameObjectWithTag("MainCamera");
		messages = new List<string>();

		getElevators();
	}

	void getElevators(){
		GameObject[] CurrentElevators = GameObject.FindGameObjectsWithTag("Elevator");
		goodElevators = new List<GameObject>();

		foreach (GameObject go in CurrentElevators) {
			if(go.GetComponent<LevelGenerator>().floor == floor){
				goodElevators.Add(go);
			}
		}

		print ("GoodElevatorCount " + goodElevators.Count);

		for (int k = 0; k < goodElevators.Count; k++) {
			bool isGood = false;
			for(int i=0; i<Generator3.usedLevels.Count; i++){
				// A door counts as good if its destination is in Generator3.usedLevels or is floor
				// 0. This check runs before the floor-20 message, so that message applies only to
				// doors not matched here.
				if(goodElevators[k].GetComponent<LevelGenerator>().nextFloor == Generator3.usedLevels[i] || goodElevators[k].GetComponent<LevelGenerator>().nextFloor == 0){
					isGood = true;
				}
			}
			if(isGood){
				messages.Add("Take elevator " + goodElevators[k].GetComponent<LevelGenerator>().doorNumberOnLevel);
			}
			else if(goodElevators[k].GetComponent<LevelGenerator>().nextFloor == 20){
				messages.Add("Elevator " + goodElevators[k].GetComponent<LevelGenerator>().doorNumberOnLevel + " takes you back to the top");
			}
			else{
				messages.Add("Do not take elevator " + goodElevators[k].GetComponent<LevelGenerator>().doorNumberOnLevel);
			}
		}

		// Random.Range with int bounds excludes the upper bound, so the index runs from 0 to
		// Count-1.
		messageIndex = Random.Range(0, messages.Count);
		messageToDisplay = messages[messageIndex];
	}

	// Update is called once per frame
	void Update () {
	}
}
