/*
 * Keeps the kill side of the score panel in step with the kill point, kill count and destroy
 * counters held as static fields on GameController, each with a running total and a per-level
 * value. Start finds the labels and panels by name and then calls StartLevel, so every other
 * method relies on those references. The Add methods change counts only while the state is
 * PLAYING. AddKP also compares the level's kill points with the criteria table, which is indexed
 * by game mode, then 1 for kills, then level.
 */
using UnityEngine;
using UnityEngine.UI; 
public class KillGUI : MonoBehaviour {
	GameObject gc;
	GameObject lv;
	GameObject kp;
	GameObject kpl;
	GameObject kc;
	GameObject kcl;
	GameObject de;
	GameObject del;
	GameObject total;
	GameObject qk;
	bool totalisOn;
	// Use this for initialization
	void Start () {
		gc = GameObject.Find ("GameController");
		lv = GameObject.Find ("KillLevel");
		kp = GameObject.Find ("KP");
		kpl = GameObject.Find ("KPL");
		kc = GameObject.Find ("KillCount");
		kcl = GameObject.Find ("KillCountLevel");
		de = GameObject.Find ("Destroy");
		del = GameObject.Find ("DestroyLevel");
		total = GameObject.Find ("KillGUITotal");
		qk = GameObject.Find ("QualifiedKill");
		totalisOn = true;
		StartLevel ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void AddKP(int add){
		if (GameController.state != GameController.GameState.PLAYING)
			return;
		GameController.KP += add;
		GameController.KPL += add;
		kp.GetComponent<Text> ().text = "" + GameController.KP;
		kpl.GetComponent<Text> ().text = "" + GameController.KPL;
		// The test is strictly greater: with a criteria entry of 5 and one point per call, the
		// sixth point qualifies, not the fifth.
		if (GameController.gameMode == 1 && GameController.KPL > gc.GetComponent<GameController> ().criteria [1, 1, GameController.level]) {
			GameController.qualified = true;
			qk.SetActive (true);
		}
		if (GameController.gameMode == 0 && GameController.KPL > gc.GetComponent<GameController> ().criteria [0, 1, GameController.level]) {
			gc.GetComponent<GameController> ().Failed ("You have killed too much!");
		}
	}
	public void AddKC(int add){
		if (GameController.state != GameController.GameState.PLAYING)
			return;
		GameController.KC += add;
		GameController.KCL += add;
		kc.GetComponent<Text> ().text = "" + GameController.KC;
		kcl.GetComponent<Text> ().text = "" + GameController.KCL;
	}
	public void AddDE(int add){
		if (GameController.state != GameController.GameState.PLAYING)
			return;
		GameController.DE += add;
		GameController.DEL += add;
		de.GetComponent<Text> ().text = "" + GameController.DE;
		del.GetComponent<Text> ().text = "" + GameController.DEL;
	}
	public void KillBtnPressed(){
		// totalisOn starts true because the total panel had to be active for Find to return it in
		// Start; each press flips the panel and the flag together.
		if (totalisOn) {
			total.SetActive (false);
			totalisOn = false;
		} else {
			total.SetActive (true);
			totalisOn = true;
		}
	}
	public void StartLevel(){
		// Only the per-level values are zeroed, so the totals carry over from level to level.
		GameController.KPL = 0;
		GameController.KCL = 0;
		GameController.DEL = 0;
		lv.GetComponent<Text> ().text = "" + GameController.fakeLevel;
		kp.GetComponent<Text> ().text = "" + GameController.KP;
		kpl.GetComponent<Text> ().text = "" + GameController.KPL;
		kc.GetComponent<Text> ().text = "" + GameController.KC;
		kcl.GetComponent<Text> ().text = "" + GameController.KCL;
		de.GetComponent<Text> ().text = "" + GameController.DE;
		del.GetComponent<Text> ().text = "" + GameController.DEL;
		// GameObject.Find returns only active objects, so the qualified marker must be active when
		// Start runs; it is hidden here, after it has been found.
		qk.SetActive (false);
	}
}
