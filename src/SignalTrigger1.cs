using UnityEngine;
using System.Collections;
// It is attached to the triggered area which records the people who has passed the stop line and indicate the situation of the signal to it
public class SignalTrigger1 : MonoBehaviour {
	/// <summary>
	/// Walkers that have crossed the stop line and are heading to a negative-z destination.
	/// </summary>
	ArrayList inTrigger;
	int newIndex;
	int targetIndex;
	int state;
	int mode;
	// Use this for initialization
	void Start () {
		inTrigger = new ArrayList();
		newIndex = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider col){
		if (col.tag == "Enemy") {
			// As the role is divided with destination pointing towards x axis, let the people who wants to go along the x axis in this trigger to control
			// This is the case for leftmost one
			if (col.gameObject.GetComponent<EnemyMove1> ().destination.position.z < 0) {
				// The signal is applied before the walker is listed, so it reacts on the very
				// frame it enters.
				SingleControl (col.gameObject);
				inTrigger.Add (col.gameObject);
				// Indices start at 1 and only grow, so each entry in this trigger gets a distinct
				// id.
				newIndex ++;
				col.gameObject.GetComponent<EnemyMove1> ().triggerIndex = newIndex;
			}
		}
	}
	void OnTriggerExit(Collider col){
		if (col.tag == "Enemy") {
			// Control the trigger
			if (col.gameObject.GetComponent<EnemyMove1> ().destination.position.z < 0) {
				// Leaving the area always releases the brake, whatever the signal shows.
				col.gameObject.GetComponent<EnemyMove1> ().isBreaking = false;
				targetIndex = col.gameObject.GetComponent<EnemyMove1> ().triggerIndex;
				RemoveFromArray (targetIndex);
			}
		}
	}
	// Help function for removing object from the arrayList
	public void RemoveFromArray(int target){
		// Removing from an ArrayList while iterating it breaks the enumerator, so the loop must
		// stop right after Remove.
		foreach (GameObject temp in inTrigger) {
			if (temp.GetComponent<EnemyMove1> ().triggerIndex == target) {
				inTrigger.Remove (temp);
				break;
			}
		}
	}
	// When the people just enters the area, indicate the situation of the signal to it, so that we will not miss the actual changing point
	public void SingleControl(GameObject pede){
		state = GetComponentInParent<SignalControl> ().state;
		mode = GetComponentInParent<SignalControl> ().mode;
		// Stop the people if not allowed to pass
		if (!GetComponentInParent<SignalControl> ().pedestrianGo [mode] [state]) {
			pede.GetComponent<EnemyMove1> ().isBreaking = true;
		// If the signal is actual changing, switch the action
		} else if (mode == 0 && state == 1) {
			pede.gameObject.GetComponent<EnemyMove1> ().isAction = true;
		}else {
			pede.gameObject.GetComponent<EnemyMove1> ().isBreaking = false;
		}
	}
	// Control everything inside the trigger if a change happens
	public void MultipleControl(){
		// Signal values are re-read for every walker; an empty list does nothing.
		foreach (GameObject temp in inTrigger) {
			state = GetComponentInParent<SignalControl> ().state;
			mode = GetComponentInParent<SignalControl> ().mode;
			if (!GetComponentInParent<SignalControl> ().pedestrianGo [mode] [state]) {
				temp.GetComponent<EnemyMove1> ().isBreaking = true;
			} else if (mode == 0 && state == 1) {
				temp.gameObject.GetComponent<EnemyMove1> ().isAction = true;
			}else {
				temp.gameObject.GetComponent<EnemyMove1> ().isBreaking = false;
			}
		}
	}
	/// <summary>
	/// Drops every entry without releasing brakes.
	/// </summary>
	public void ClearArray(){
		inTrigger.Clear ();
	}
}
