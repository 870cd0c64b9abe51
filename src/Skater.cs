/*
 * Moves a skater along a LeanTween spline from its start, through a midpoint, to the camera
 * PlayerController's pointToReach and its first child. On arrival it sets closeDoors and destroys
 * itself after five seconds. StopSkater can interrupt this through the static thisInstance: it
 * turns skater and player to face each other, then plays the death animation and sound. After that
 * it clears blockedElevator, hides the shoot button and destroys the skater. A separate coroutine
 * shows the shoot button after 1.7 seconds.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public struct Position
{
	public float width;
	public float height;

	public Position(float _width, float _height)
	{
		width = _width;
		height = _height;
	}
}

public class Skater : MonoBehaviour {
	public static  Skater thisInstance;

	public Transform player;

	private LTSpline spline;

	[SerializeField]
	private GameObject[] waypoints;

	[SerializeField]
	private AudioSource skaterSoundSource;
	[SerializeField]
	private AudioClip boyPainSound;
	public static bool skaterDead;

	IEnumerator ShowShootButton()
	{
		yield return new WaitForSeconds(1.7f);

		PlayerController.showShootButton = true;

		// Integer range 0 to 6.
		MainMenu.rnd = UnityEngine.Random.Range(0, 7);

		// The key is deleted on its first use, so this pause with rnd forced to 1 and the arrow
		// shown happens only once.
		if (PlayerPrefs.HasKey("GunFirstTime"))
		{
			PlayerPrefs.DeleteKey("GunFirstTime");
			Time.timeScale = 0f;
			MainMenu.rnd = 1;
			MainMenu.showArrow = true;
		}
	}

	void Awake () {
		thisInstance = this;

		player = GameObject.FindGameObjectWithTag ("Player").transform;
	}

	// Use this for initialization
	void Start () {
		skaterDead = false;

		StartCoroutine(ShowShootButton());

		print(Vector3.Distance(transform.position, Camera.main.GetComponent<PlayerController>().pointToReach.transform.position) + string.Empty);

		// Waypoint 0 keeps its placed position as the start; 2 and 3 follow the player's target.
		waypoints[3].transform.position = Camera.main.GetComponent<PlayerController>().pointToReach.GetChild(0).transform.position;
		waypoints[2].transform.position = Camera.main.GetComponent<PlayerController>().pointToReach.transform.position;
		// The midpoint takes the average x and keeps the skater's y and z; skater x 0 and target x
		// 10 give x 5.
		waypoints[1].transform.position = new Vector3 ((transform.position.x + waypoints [2].transform.position.x)/2, transform.position.y, transform.position.z);

		moveSkater ();
	}


	private void moveSkater () {
		// The end points are doubled because the spline uses its first and last points only as
		// control points; doubling makes the path run from waypoint 0 to waypoint 3.
		spline = new LTSpline ( new Vector3[] { waypoints[0].transform.position, waypoints[0].transform.position, waypoints[1].transform.position, waypoints[2].transform.position, waypoints[3].transform.position, waypoints[3].transform.position} );	
		LeanTween.moveSpline (gameObject, spline.pts, 4f).setEase (LeanTweenType.easeInOutQuad).setOrientToPath (true).setOnComplete (switchAnimation);
	}


	private void switchAnimation () {
		Camera.main.GetComponent<PlayerController>().closeDoors = true;

		GetComponent<Animation>().Blend("Turn");

		StartCoroutine (destroySkater ());
	}

	/// <summary>
	/// Assumes the single latest Awake set thisInstance; a second skater would replace it.
	/// </summary>
	public static void StopSkater ()
	{
		// Cancelling stops the move, so switchAnimation does not run from this tween.
		LeanTween.cancel (thisInstance.gameObject);

		thisInstance.player.LookAt (thisInstance.transform.position, thisInstance.player.up);
		thisInstance.transform.LookAt(thisInstance.player.transform.position, thisInstance.transform.up);
		thisInstance.StartCoroutine(thisInstance.SkaterDeath());

		skaterDead = true;
	}


	private IEnumerator SkaterDeath (){
		yield return new WaitForSeconds(1.3f);
		Camera.main.GetComponent<PlayerController>().closeDoors = true;
		gameObject.GetComponent<Animation>().CrossFade("Death");

		if (!skaterSoundSource.isPlaying)
		{
			skaterSoundSource.clip = boyPainSound;
			skaterSoundSource.Play();
		}

		// Waits for the full Death clip before clearing the elevator block.
		yield return new WaitForSeconds(gameObject.GetComponent<Animation>()["Death"].length);

		GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<PlayerController> ().blockedElevator = null;
		PlayerController.showShootButton = false;

		// Undoes the turn toward the skater made in StopSkater.
		player.rotation = Quaternion.identity;

		StartCoroutine (destroySkater ());
	}

	private IEnumerator destroySkater () {
		yield return new WaitForSeconds (5f);
		
		Destroy(gameObject);

	}
}
