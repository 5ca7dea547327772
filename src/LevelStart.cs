using UnityEngine;
// This script is to turn off the starting brink
public class LevelStart : MonoBehaviour {
	Animator anim;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Clears the "start" flag so the opening blink animation stops.
	/// </summary>
	public void BrinkOff(){
		anim.SetBool ("start", false);
	}
}
