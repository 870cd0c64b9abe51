using UnityEngine;

public class GlobeSpinner : MonoBehaviour {

	public float rotationSpeed;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Scaled by deltaTime, so rotationSpeed is degrees per second about the local Z axis.
		transform.Rotate(Vector3.forward,rotationSpeed * Time.deltaTime);
	}
}
