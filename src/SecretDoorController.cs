using UnityEngine;

public class SecretDoorController : MonoBehaviour {
	public int floor = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
