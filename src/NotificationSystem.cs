/*
 * Schedules return reminders through EtceteraAndroid when the app pauses, and cancels them when it
 * starts or resumes. Each scheduled id is stored in PlayerPrefs as Notification1 to Notification5.
 * A later run can then cancel each one by id before the cancel-all call.
 */
using UnityEngine;

public class NotificationSystem : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(PlayerPrefs.HasKey("Notification1")){
			// Only Notification1 is checked here. Ids 1 to 5 are then read, and a missing key
			// reads as 0.
			for(int i=1;i<6;i++){
				EtceteraAndroid.cancelNotification(PlayerPrefs.GetInt("Notification" + i));
			}
		}
		EtceteraAndroid.cancelAllNotifications();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnApplicationPause(bool pause){
		if(pause){
			if(MainMenu.canShowNotifications == 1){
				// Delays are given in seconds: 15 hours, then 3, 7 and 14 days.
				int currentNotification = EtceteraAndroid.scheduleNotification (54000, "Elevator Insanity", "Come back! We haven't seen you in awhile.", "");
				PlayerPrefs.SetInt("Notification1", currentNotification);
				
				currentNotification = EtceteraAndroid.scheduleNotification (259200, "Elevator Insanity", "Come back! We haven't seen you in awhile.", "");
				PlayerPrefs.SetInt("Notification2", currentNotification);
				
				currentNotification = EtceteraAndroid.scheduleNotification (604800, "Elevator Insanity", "Come back! We haven't seen you in awhile.", "");
				PlayerPrefs.SetInt("Notification3", currentNotification);

				currentNotification = EtceteraAndroid.scheduleNotification (1209600, "Elevator Insanity", "Come back! We haven't seen you in awhile.", "");
				PlayerPrefs.SetInt("Notification4", currentNotification);

				// NextDate is the reward time that RewardHandler stores as a DateTime.ToBinary
				// string. The delay is the number of seconds from now until then.
				if(PlayerPrefs.HasKey("NextDate")){
					System.DateTime nextDateForReward = System.DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString("NextDate")));
					currentNotification = EtceteraAndroid.scheduleNotification ((long)nextDateForReward.Subtract(System.DateTime.Now).TotalSeconds, "Elevator Insanity", "You've received a weekly bonus!", " ", " ");
					PlayerPrefs.SetInt("Notification5", currentNotification);
				}
				
			}
		}
		else{
			if(PlayerPrefs.HasKey("Notification1")){
				for(int i=1;i<6;i++){
					EtceteraAndroid.cancelNotification(PlayerPrefs.GetInt("Notification" + i));
				}
			}
			EtceteraAndroid.cancelAllNotifications();
		}
	}
}
