using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the main camera beside CameraMover and PlayerController: the stage menu that starts a
/// stage, and the screens that the other scripts ask for through activeMenu and their flags.
/// </summary>
public class MainMenu : MonoBehaviour {

	// 1 while reminders are on; NotificationSystem schedules them only then.
	public static int canShowNotifications = 1;
	public static int rnd;
	public static bool showArrow;

	// 0 the stage menu, 1 a stage in play, 6 stage complete, 8 no tries left.
	public int activeMenu;
	public List<GameObject> elevatorPlateHolders;
	public Generator3 generatorReference;

	void OnGUI(){
		switch(activeMenu){
		case 0:
			ShowStageMenu();
			break;
		case 6:
			GUI.Label(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 80, 200, 30), "Stage complete");
			GUI.Label(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 50, 200, 30), "Tries used: " + PlayerPrefs.GetInt("TriesUsed" + Generator3.levelIndex));
			if(GUI.Button(new Rect(Screen.width / 2 - 60, Screen.height / 2, 120, 40), "Menu")){
				Application.LoadLevel("Game");
			}
			break;
		case 8:
			GUI.Label(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 50, 200, 30), "No tries left");
			if(GUI.Button(new Rect(Screen.width / 2 - 60, Screen.height / 2, 120, 40), "Menu")){
				Application.LoadLevel("Game");
			}
			break;
		default:
			if(GetComponent<CameraMover>().inside){
				ShowStage();
			}
			break;
		}
	}

	void ShowStageMenu(){
		// Stage index 0 is always open; index n opens when stage n - 1 is finished.
		for(int i = 0; i < 20; i++){
			if(i == 0 || PlayerPrefs.GetInt("Level" + i + "Locked", 1) == 0){
				Rect stageRect = new Rect(20 + (i % 4) * 190, 20 + (i / 4) * 50, 120, 40);

				if(PlayerPrefs.HasKey("Best" + i)){
					GUI.Label(new Rect(stageRect.x + 125, stageRect.y + 10, 60, 30), "Best " + PlayerPrefs.GetInt("Best" + i));
				}
				if(GUI.Button(stageRect, "Stage " + (i + 1))){
					StartStage(i);
				}
			}
		}

		if(PlayerPrefs.GetInt("ShowReward") == 1){
			GUI.Label(new Rect(20, 290, 300, 30), "Weekly bonus: +20 tries");
			if(GUI.Button(new Rect(20, 320, 120, 40), "OK")){
				PlayerPrefs.SetInt("ShowReward", 0);
			}
		}
	}

	void StartStage(int index){
		// The tries used from here on become this play's score.
		PlayerPrefs.SetInt("TriesUsed" + index, 0);

		Generator3.levelIndex = index;
		Generator3.loadLevel = true;

		GetComponent<CameraMover>().MoveIn(20);
		activeMenu = 1;
	}

	void ShowStage(){
		PlayerController playerController = GetComponent<PlayerController>();

		// Each working door of the camera's floor gets a plate with its number on the floor.
		if(playerController.canShowElevatorPlates && elevatorPlateHolders != null){
			foreach(GameObject elevator in elevatorPlateHolders){
				Vector3 point = GetComponent<Camera>().WorldToScreenPoint(elevator.transform.position);
				GUI.Label(new Rect(point.x - 15, Screen.height - point.y - 15, 30, 30), elevator.GetComponent<LevelGenerator>().doorNumberOnLevel.ToString());
			}
		}

		if(playerController.helperCharacter != null){
			GUI.Label(new Rect(10, 10, 400, 30), playerController.helperCharacter.GetComponent<HelperCharacter>().messageToDisplay);
		}

		// At the left edge, where no door lies behind the button.
		if(PlayerController.showShootButton && PlayerController.gunPurchased && Skater.thisInstance != null && !Skater.skaterDead){
			Rect shootRect = new Rect(10, Screen.height / 2 - 25, 60, 50);

			if(showArrow){
				GUI.Label(new Rect(75, Screen.height / 2 - 15, 80, 30), "<- Shoot");
			}
			if(GUI.Button(shootRect, "Shoot")){
				Skater.StopSkater();
				PlayerController.thisInstance.playingShootingAnimation = true;

				showArrow = false;
				Time.timeScale = 1;
			}
		}
	}
}
