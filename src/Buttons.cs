/*
 * Handles the in-game UI buttons: it finds its scene objects by name, sets the starting look, and
 * then reacts to button presses. Those presses change the console panel's size, pause or resume
 * the game through the global time scale, show or hide the config panel, and abort the current
 * game. The pauseOn and configOn flags record what the buttons have done, so that Abort can undo
 * them before it reports the quit to the GameController object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Buttons : MonoBehaviour {

    private GameObject gameController;
    private GameObject consoleNormal;
    private GameObject consoleLarge;
    private GameObject consoleText;
    private GameObject pauseBtn;
    private GameObject playBtn;
    private GameObject configPnl;
    /// <summary>
    /// Console view index: 0 is the normal masked panel, 1 is the large panel, 2 hides the text;
    /// ConsoleBtnPressed steps through them in that order and wraps back to 0.
    /// </summary>
    private int consoleMode;
    private bool pauseOn;
    private bool configOn;

	// Use this for initialization
	void Start () {
        // GameObject.Find only returns active objects, so each of these must be active in the
        // scene when Start runs, or the later GetComponent calls fail on null.
        gameController = GameObject.Find("GameController");
        consoleNormal = GameObject.Find("ConsoleNormal");
        consoleLarge = GameObject.Find("ConsoleLarge");
        consoleText = GameObject.Find("ConsoleText");
        pauseBtn = GameObject.Find("PauseButton");
        playBtn = GameObject.Find("PlayButton");
        configPnl = GameObject.Find("PanelConfig");
        consoleMode = 0;
        // Sets up mode 0 to match consoleMode = 0: the normal panel's mask is on and the large
        // panel's image is off.
        consoleNormal.GetComponent<Mask>().enabled = true;
        consoleLarge.GetComponent<Image>().enabled = false;
        playBtn.SetActive(false);
        configPnl.SetActive(false);
        pauseOn = false;
        configOn = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ConsoleBtnPressed()
    {
        switch (consoleMode)
        {
            // Normal to large: the mask and background of the normal panel are turned off so the
            // text is no longer clipped, and the large background is shown.
            case 0:
                consoleNormal.GetComponent<Mask>().enabled = false;
                consoleNormal.GetComponent<Image>().enabled = false;
                consoleLarge.GetComponent<Image>().enabled = true;
                consoleMode++;
                break;
            case 1:
                consoleLarge.GetComponent<Image>().enabled = false;
                consoleText.GetComponent<Text>().enabled = false;
                consoleMode++;
                break;
            // Hidden back to normal: this restores everything that cases 0 and 1 turned off.
            case 2:
                consoleNormal.GetComponent<Image>().enabled = true;
                consoleNormal.GetComponent<Mask>().enabled = true;
                consoleText.GetComponent<Text>().enabled = true;
                consoleMode = 0;
                break;
        }
    }

    public void PauseBtnPressed()
    {
        // Pausing is only allowed while playing, so the play button cannot appear in other states.
        if (GameController.state == GameController.GameState.PLAYING)
        {
            Time.timeScale = 0;
            pauseOn = true;
            pauseBtn.SetActive(false);
            playBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Resumes without checking the game state, so Abort can call it to put the time scale back to
    /// 1.
    /// </summary>
    public void PlayBtnPressed()
    {
        Time.timeScale = 1;
        pauseOn = false;
        pauseBtn.SetActive(true);
        playBtn.SetActive(false);
    }

    public void ConfigBtnPressed()
    {
        if (configOn)
        {
            configOn = false;
            configPnl.SetActive(false);
        }
        else
        {
            configOn = true;
            configPnl.SetActive(true);
        }
    }

    public void Abort(){
        configOn = false;
        // Resumes first if paused, so the game does not stay frozen at time scale 0 after
        // quitting.
        if (pauseOn){
            PlayBtnPressed();
        }
        // The message goes out while the panel is still active and before it is hidden, so the
        // panel can close its abort sub-panel.
        configPnl.SendMessage("AbortPanelOff");
        configPnl.SetActive(false);
        gameController.SendMessage("Failed", "You have quit the game");
    }
}
