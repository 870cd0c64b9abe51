/*
 * Grants a weekly bonus at startup. Once the stored NextDate has passed, TotalTries rises by 20
 * (an unset value counts as 200, giving 220) and ShowReward is set to 1. NextDate then moves to
 * seven days from now. A first run only stores that date.
 */
using UnityEngine;

public class RewardHandler : MonoBehaviour {


	System.DateTime currentDate;
	System.DateTime nextDate;
	// Use this for initialization
	void Start () {
		currentDate = System.DateTime.Now;

		if(PlayerPrefs.HasKey("NextDate")){
			nextDate = System.DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString("NextDate")));

			if(currentDate >= nextDate){
				int totalTries = PlayerPrefs.GetInt("TotalTries", 200);
				totalTries += 20;
				PlayerPrefs.SetInt("TotalTries", totalTries);

				PlayerPrefs.SetInt("ShowReward", 1);
			
				PlayerPrefs.SetString("NextDate", System.DateTime.Now.AddDays(7).ToBinary().ToString());
			}
		}
		else{
			PlayerPrefs.SetString("NextDate", System.DateTime.Now.AddDays(7).ToBinary().ToString());
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
