/*
 * Keeps the save side of the score panel in step with the save point, save count and no-kill
 * counters held as static fields on GameController, each as a running total and a per-level value.
 * Start looks up every label by name before calling StartLevel, which zeroes the per-level values
 * and redraws them. AddSP reads the same criteria table as the kill panel, using 0 as the kind
 * index for saves, with the game modes playing opposite roles.
 */
using UnityEngine;
using UnityEngine.UI; 
// This script is to manage the GUI for save kills
public class SaveGUI : MonoBehaviour {
	GameObject gc;
	GameObject lv;
	GameObject sp;
	GameObject spl;
	GameObject sc;
	GameObject scl;
	GameObject nk;
	GameObject nkl;
	GameObject total;
	GameObject qs;
	bool totalisOn;


	// Use this for initialization
	void Start () {
		gc = GameObject.Find ("GameController");
		lv = GameObject.Find ("SaveLevel");
		sp = GameObject.Find ("SP");
		spl = GameObject.Find ("SPL");
		sc = GameObject.Find ("SaveCount");
		scl = GameObject.Find ("SaveCountLevel");
		nk = GameObject.Find ("NoKill");
		nkl = GameObject.Find ("NoKillLevel");
		total = GameObject.Find ("SaveGUITotal");
		qs = GameObject.Find ("QualifiedSave");
		totalisOn = true;
		StartLevel ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	// Bellowing are methods for adding different types of kills
	public void AddSP(int add){
		// Counts only change while playing, so saves after a win or loss leave the panel as it was.
		if (GameController.state != GameController.GameState.PLAYING)
			return;
		GameController.SP += add;
		GameController.SPL += add;
		sp.GetComponent<Text> ().text = "" + GameController.SP;
		spl.GetComponent<Text> ().text = "" + GameController.SPL;
		// In mode 0, going past the limit qualifies the level. For example, with
		// criteria[0,0,level] at 3, a per-level total of 4 shows the marker.
		if (GameController.gameMode == 0 && GameController.SPL > gc.GetComponent<GameController> ().criteria [0, 0, GameController.level]) {
			GameController.qualified = true;
			qs.SetActive (true);
		}
		// In mode 1, the same kind of overrun ends the level through Failed.
		if (GameController.gameMode == 1 && GameController.SPL > gc.GetComponent<GameController> ().criteria [1, 0, GameController.level]) {
			gc.GetComponent<GameController> ().Failed ("You have saved too much!");
		}
	}
	public void AddSC(int add){
		if (GameController.state != GameController.GameState.PLAYING)
			return;
		GameController.SC += add;
		GameController.SCL += add;
		sc.GetComponent<Text> ().text = "" + GameController.SC;
		scl.GetComponent<Text> ().text = "" + GameController.SCL;
	}
	public void AddNK(int add){
		if (GameController.state != GameController.GameState.PLAYING)
			return;
		GameController.NK += add;
		GameController.NKL += add;
		nk.GetComponent<Text> ().text = "" + GameController.NK;
		nkl.GetComponent<Text> ().text = "" + GameController.NKL;
	}
	/// <summary>
	/// totalisOn mirrors whether the total panel is shown, so each press hides or shows it.
	/// </summary>
	public void SaveBtnPressed(){
		if (totalisOn) {
			total.SetActive (false);
			totalisOn = false;
		} else {
			total.SetActive (true);
			totalisOn = true;
		}
	}
	public void StartLevel(){
		// Only the per-level values are cleared; the totals keep growing across levels.
		GameController.SPL = 0;
		GameController.SCL = 0;
		GameController.NKL = 0;
		lv.GetComponent<Text> ().text = "" + GameController.fakeLevel;
		sp.GetComponent<Text> ().text = "" + GameController.SP;
		spl.GetComponent<Text> ().text = "" + GameController.SPL;
		sc.GetComponent<Text> ().text = "" + GameController.SC;
		scl.GetComponent<Text> ().text = "" + GameController.SCL;
		nk.GetComponent<Text> ().text = "" + GameController.NK;
		nkl.GetComponent<Text> ().text = "" + GameController.NKL;
		// The marker must still be active when Start runs so that Find can return it, and it is
		// hidden only here.
		qs.SetActive (false);
	}
}
