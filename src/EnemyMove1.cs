using UnityEngine;
// The walker (tag "Enemy") that the crossing's triggers steer
public class EnemyMove1 : MonoBehaviour {
	public Transform destination;
	public float speed;
	/// <summary>
	/// The id that the trigger it is in gave it.
	/// </summary>
	public int triggerIndex;
	public bool isBreaking;
	public bool isAction;
	// Update is called once per frame
	void Update () {
		// It stands still while braking and runs at twice its speed in action.
		if (isBreaking)
			return;
		float step = speed * Time.deltaTime * (isAction ? 2 : 1);
		transform.position = Vector3.MoveTowards (transform.position, destination.position, step);
	}
}
