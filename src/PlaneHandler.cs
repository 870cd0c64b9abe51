/*
 * Flies the object along x from -130 toward 200 at 30 units per second and wraps it to -130 at x
 * 120. The child elice spins 30 degrees every frame. On each wrap, a draw below 20 out of 0 to 99
 * starts a half-second delay, after which the object turns 5 degrees per frame about its up axis.
 * Any other draw stops the turning and resets its orientation.
 */
using UnityEngine;
using System.Collections;

public class PlaneHandler : MonoBehaviour {

	Vector3 endPosition;
	Vector3 startPosition;
	private Transform elice;
	private bool makeRotation;

	// Use this for initialization
	void Start () {
		elice = gameObject.transform.FindChild("elice").transform;
		startPosition = endPosition = gameObject.transform.position;
		
		startPosition.x = -130f;
		endPosition.x = 200f;
	}
	
	// Update is called once per frame
	void Update () {
		elice.Rotate(Vector3.forward, 30f);

		if (makeRotation) {
			gameObject.transform.Rotate(Vector3.up, 5f);
		}
		
		if (gameObject.transform.position.x < 120f) {
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, endPosition, 30f * Time.deltaTime);
		} else {
			gameObject.transform.position = startPosition;
			int randomValue = Random.Range(0,100);
			if(randomValue < 20){
				StartCoroutine(MaybeRotate());
			}
			else{
				makeRotation = false;
				gameObject.transform.eulerAngles = new Vector3(270f,90f, 0f);
			}
		}
	}
	IEnumerator MaybeRotate(){
		yield return new WaitForSeconds(.5f);
		makeRotation = true;
	}
}
