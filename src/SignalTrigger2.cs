using UnityEngine;
using System.Collections;
// It is attached to the triggered area which records the people who has passed the stop line and indicate the situation of the signal to it
public class SignalTrigger2 : MonoBehaviour {
	/// <summary>
	/// Walkers that have crossed the stop line and are heading to a positive-z destination.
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
			// This is the case for rightmost one
			if (col.gameObject.GetComponent<EnemyMove1> ().destination.position.z > 0) {
				// The signal is applied before listing, so the walker reacts at the moment it
				// enters.
				SingleControl (col.gameObject);
				inTrigger.Add (col.gameObject);
				// Ids start at 1 and only grow, so they are distinct within this trigger.
				newIndex ++;
				col.gameObject.GetComponent<EnemyMove1> ().triggerIndex = newIndex;
			}
		}
	}
	void OnTriggerExit(Collider col){
		if (col.tag == "Enemy") {
			// Control the trigger
			if (col.gameObject.GetComponent<EnemyMove1> ().destination.position.z > 0) {
				// Leaving the area always lifts the brake regardless of the signal.
				col.gameObject.GetComponent<EnemyMove1> ().isBreaking = false;
				targetIndex = col.gameObject.GetComponent<EnemyMove1> ().triggerIndex;
				RemoveFromArray (targetIndex);
			}
		}
	}
	// Help function for removing object from the arrayList
	public void RemoveFromArray(int target){
		// The loop must stop right after Remove, because changing an ArrayList while iterating
		// breaks the enumerator.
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
		// Re-evaluates every listed walker against the current mode and state; an empty list does
		// nothing.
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
	/// Empties the list without touching any walker's brake.
	/// </summary>
	public void ClearArray(){
		inTrigger.Clear ();
	}
}
