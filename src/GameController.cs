using UnityEngine;
/// <summary>
/// The controller on the object named "GameController": the state of a run, the settings and counts
/// that the panels share, each level's criteria, and the music and ambient sound.
/// </summary>
public class GameController : MonoBehaviour {
	public enum GameState { TITLE, PLAYING, TIMEOUT, GAMEOVER }
	public static GameState state = GameState.TITLE;
	// Settings from the settings panel; soundOn is 1 on and 0 off.
	public static bool autoCameraOn = true;
	public static bool ragDollOn;
	public static bool rotateTiresOn;
	public static int soundOn = 1;
	public static float volume3DSE = 1;
	public static float volume2DSE = 0.5f;
	// Totals and this level's counts (L): saves, saved cars, no-kills, kills, crashes, destructions.
	public static int SP, SPL, SC, SCL, NK, NKL, KP, KPL, KC, KCL, DE, DEL;
	/// <summary>
	/// 0 saves the walkers, 1 runs them down.
	/// </summary>
	public static int gameMode;
	public static int level;
	public static int fakeLevel = 1;
	public static bool qualified;
	/// <summary>
	/// Indexed [gameMode, 0 saves / 1 kills, level]: in each mode the target to pass and the limit
	/// not to pass.
	/// </summary>
	public int[,,] criteria = { { { 3 }, { 2 } }, { { 2 }, { 5 } } };
	public AudioSource bgm;
	public AudioSource ambient;
	public AudioClip[] bgmClips;
	int bgmIndex;
	GameObject consoleText;
	// Use this for initialization
	void Start () {
		consoleText = GameObject.Find ("ConsoleText");
	}
	/// <summary>
	/// The title screen's start of a run in the mode chosen.
	/// </summary>
	public void StartGame (int mode) {
		gameMode = mode;
		state = GameState.PLAYING;
	}
	/// <summary>
	/// Ends the run; the message is written while still playing, so the console shows it.
	/// </summary>
	public void Failed (string message) {
		consoleText.GetComponent<Console> ().ConsoleWrite (message);
		state = GameState.GAMEOVER;
	}
	public void BGMvolume (float volume) {
		bgm.volume = volume * soundOn;
	}
	public void AmbientSound () {
		ambient.mute = !ambient.mute;
	}
	public void NextBGM () {
		bgmIndex = (bgmIndex + 1) % bgmClips.Length;
		bgm.clip = bgmClips [bgmIndex];
		bgm.Play ();
	}
}
