/*
 * Cycles a traffic signal through six timed states and passes the current state to every child
 * Animator. Update advances a timer, moves to the next state when the current duration runs out,
 * and then tells both pedestrian triggers to re-check the people inside them. Those triggers read
 * state and mode, using them as indexes into pedestrianGo. Holding the mouse in a bottom corner of
 * the screen sets mode and forces one of the signals on; releasing the button clears both.
 */
using UnityEngine;
// It controls the traffic lights
public class SignalControl : MonoBehaviour {
	float timer;
	public int state;
	public int mode;
	float[] waitingTime;
	float replaced;
	public int delay;
	public bool[][] pedestrianGo;
	public bool[][] vehicleGo;
	bool first;
	Animator [] animators;
	Vector2 mousePosition;
	GameObject signalTrigger1;
	GameObject signalTrigger2;
	// Use this for initialization
	void Start () {
		state = 0;
		timer = 0;
		mode = 0;
		// Get object
		signalTrigger1 = GameObject.Find ("SignalForPedestrian1");
		signalTrigger2 = GameObject.Find ("SignalForPedestrian2");
		// Set time
		waitingTime = new float[]{10, 3, 2, 10, 3, 2};
		// Decode states
		// 6 states and 3 modes
		pedestrianGo = new bool[3][];
		pedestrianGo[0] = new bool[] {true, true, false, false, false, false};
		pedestrianGo[1] = new bool[] {true, true, false, false, false, false};
		pedestrianGo[2] = new bool[] {false, false, true, true, true, true};
		vehicleGo = new bool[3][];
		vehicleGo[0] = new bool[] {false, false, false, true, false, false};
		vehicleGo[1] = new bool[] {true, true, true, false, true, true};
		vehicleGo[2] = new bool[] {false, false, false, true, false, false};
		// Get animator for lights
		animators = GetComponentsInChildren<Animator> ();
		// Set the first state
		ChangeSignal ();
		// Only the first pass through state 0 lasts delay seconds. With delay at 4, state 0 lasts
		// 4 seconds at the start and 10 seconds on every later cycle, once Update puts the saved
		// value back.
		replaced = waitingTime [0];
		waitingTime [0] = delay;
		first = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Check for force switch on screen
		mousePosition = Input.mousePosition;
		if (Input.GetMouseButton(0)) {
			// The corners are the bottom-left and bottom-right sixth of the width within the
			// lowest quarter of the height. A press elsewhere leaves mode unchanged.
			if (mousePosition.x < Screen.width / 6 && mousePosition.y < Screen.height / 4) {
				// mode is set before the force call because the triggers read it when they
				// re-check pedestrians.
				mode = 1;
				ForceVehicleSignalOn ();
			}
			else if (mousePosition.x > Screen .width / 6 * 5 && mousePosition.y < Screen.height / 4) {
				mode = 2;
				ForcePedestrianSignalOn ();
			}
		} else if (Input.GetMouseButtonUp(0)) {
			mode = 0;
			ForceVehicleSignalOff ();
			ForcePedestrianSignalOff ();
		}
		// Update timer and change states
		timer += Time.deltaTime;
		if (timer > waitingTime [state]) {
			// The timer is reset to zero, so any time past the limit is dropped rather than
			// carried into the next state.
			timer = 0;
			if (first) {
				waitingTime [0] = replaced;
				first = false;
			}
			// To next state
			if (state != 5)
				state++;
			else
				state = 0;
			// The animators are updated first, and then the triggers re-evaluate the people
			// already inside them against the new state.
			ChangeSignal ();
			signalTrigger1.GetComponent<SignalTrigger1> ().MultipleControl ();
			signalTrigger2.GetComponent<SignalTrigger2> ().MultipleControl ();
		}
	}
	// Change animation
	void ChangeSignal(){
		foreach(Animator temp in animators){
			temp.SetInteger ("State", state);
		}
	}
	// Bellowing are for force situation
	public void ForcePedestrianSignalOn(){
		foreach(Animator temp in animators){
			temp.SetBool("Pede", true);
		}
		signalTrigger1.GetComponent<SignalTrigger1> ().MultipleControl ();
		signalTrigger2.GetComponent<SignalTrigger2> ().MultipleControl ();
	}
	public void ForcePedestrianSignalOff(){
		foreach(Animator temp in animators){
			temp.SetBool("Pede", false);
		}
		signalTrigger1.GetComponent<SignalTrigger1> ().MultipleControl ();
		signalTrigger2.GetComponent<SignalTrigger2> ().MultipleControl ();
	}
	public void ForceVehicleSignalOn(){
		foreach(Animator temp in animators){
			temp.SetBool("Vehicle", true);
		}
	}
	public void ForceVehicleSignalOff(){
		foreach(Animator temp in animators){
			temp.SetBool("Vehicle", false);
		}
	}
}
