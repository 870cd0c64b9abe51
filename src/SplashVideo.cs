/*
 * Plays the splash video through EtceteraAndroid. After four seconds it draws NORMETOLogo over the
 * whole screen and plays the attached AudioSource. It waits for the clip's length, then loads the
 * Game scene.
 */
using UnityEngine;
using System.Collections;

public class SplashVideo : MonoBehaviour {

	private bool showNORMETOLogo;

	[SerializeField] Texture2D NORMETOLogo;
	[SerializeField] string videoPath;

	void Start () {
		showNORMETOLogo = false;

		EtceteraAndroid.playMovie(videoPath, 0xFF0000, false, EtceteraAndroid.ScalingMode.AspectFit, true);
		StartCoroutine ("waitForMovie");

	}

	void OnGUI(){
		if(showNORMETOLogo){
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), NORMETOLogo);
		}
	}

	IEnumerator waitForMovie()
	{
		yield return new WaitForSeconds(4.0f);

		showNORMETOLogo = true;

		GetComponent<AudioSource>().Play();

		yield return new WaitForSeconds(GetComponent<AudioSource>().clip.length);

		Application.LoadLevel("Game");
	}
}
