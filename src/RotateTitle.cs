using UnityEngine;
// This script is to Rotate the main menu title
public class RotateTitle : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spins clockwise at 10 degrees per second, independent of frame rate.
		transform.Rotate (0, 0, -Time.deltaTime * 10);
	}
}
