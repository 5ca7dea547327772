/*
 * Handlers for the config panel's controls. Most of them flip static settings on GameController
 * (rag doll, tire rotation, auto camera, sound) or copy slider values into the CameraController on
 * the CameraPivot object. The audio handlers send named messages to the GameController object,
 * which does the audio work. Some toggles also enable or disable the controls that depend on them,
 * so the camera speed and direction controls are usable only in auto mode, and the volume controls
 * only while sound is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class Config : MonoBehaviour {

    private GameObject gameController;
    private GameObject rotateSpeedSlider;
    private GameObject updownSpeedSlider;
    private GameObject clockwiseCheck;
    private GameObject cameraPivot;
    private GameObject abortPnl;
    private GameObject bgmSlider;
    private GameObject sfxSlider;
    private GameObject ambientCheck;
    private GameObject nextBGM;
    private AudioSource volbgm;

	// Use this for initialization
	void Start () {
        gameController = GameObject.Find("GameController");
        rotateSpeedSlider = GameObject.Find("RotateSpeed");
        updownSpeedSlider = GameObject.Find("UpDownSpeed");
        clockwiseCheck = GameObject.Find("Clockwise");
        cameraPivot = GameObject.Find("CameraPivot");
        abortPnl = GameObject.Find("PanelAbort");
        bgmSlider = GameObject.Find("BGMvolume");
        sfxSlider = GameObject.Find("SFXvolume");
        ambientCheck = GameObject.Find("Ambient");
        nextBGM = GameObject.Find("NextBGM");
        // PanelAbort is found before this line hides it, because Find cannot locate inactive
        // objects.
        abortPnl.SetActive(false);
    }

    public void RagDoll()
    {
        if (GameController.ragDollOn)
        {
            GameController.ragDollOn = false;
        }
        else
        {
            GameController.ragDollOn = true;
        }
    }

    public void RotateTires()
    {
        if (GameController.rotateTiresOn)
        {
            GameController.rotateTiresOn = false;
        }
        else
        {
            GameController.rotateTiresOn = true;
        }
    }

    /// <summary>
    /// The speed sliders and the direction checkbox only affect the automatic orbit, so they are
    /// made interactable only while auto camera is on.
    /// </summary>
    public void AutoCamera()
    {
        if (GameController.autoCameraOn)
        {
            GameController.autoCameraOn = false;
            rotateSpeedSlider.GetComponent<Slider>().interactable = false;
            updownSpeedSlider.GetComponent<Slider>().interactable = false;
            clockwiseCheck.GetComponent<Toggle>().interactable = false;
        }
        else
        {
            GameController.autoCameraOn = true;
            rotateSpeedSlider.GetComponent<Slider>().interactable = true;
            updownSpeedSlider.GetComponent<Slider>().interactable = true;
            clockwiseCheck.GetComponent<Toggle>().interactable = true;
        }
    }

    /// <summary>
    /// Both sliders are read on each call, so one handler can serve either slider's change event.
    /// </summary>
    public void CameraSpeed()
    {
        cameraPivot.GetComponent<CameraController>().rotateSpeed = rotateSpeedSlider.GetComponent<Slider>().value;
        cameraPivot.GetComponent<CameraController>().upDownSpeed = updownSpeedSlider.GetComponent<Slider>().value;
    }

    public void RotateClockwise()
    {
        // Any value other than 2 becomes 2, so the direction always ends up as ±2 at the same
        // speed.
        if (cameraPivot.GetComponent<CameraController>().clockwise == 2)
        {
            cameraPivot.GetComponent<CameraController>().clockwise = -2;
        }
        else cameraPivot.GetComponent<CameraController>().clockwise = 2;
    }

    /// <summary>
    /// The abort confirmation only opens during play.
    /// </summary>
    public void AbortPanelOn()
    {
        if (GameController.state == GameController.GameState.PLAYING)
        {
            abortPnl.SetActive(true);
        }
    }

    public void AbortPanelOff()
    {
        abortPnl.SetActive(false);
    }

    public void Sound()
    {
        // soundOn is an int flag with 1 for on. Any other value is treated as off and becomes 1.
        if (GameController.soundOn == 1)
        {
            GameController.soundOn = 0;
            bgmSlider.GetComponent<Slider>().interactable = false;
            sfxSlider.GetComponent<Slider>().interactable = false;
            ambientCheck.GetComponent<Toggle>().interactable = false;
            nextBGM.GetComponent<Button>().interactable = false;
        }
        else
        {
            GameController.soundOn = 1;
            bgmSlider.GetComponent<Slider>().interactable = true;
            sfxSlider.GetComponent<Slider>().interactable = true;
            ambientCheck.GetComponent<Toggle>().interactable = true;
            nextBGM.GetComponent<Button>().interactable = true;
        }
        // Sends the current BGM slider value again after the toggle, so the GameController object
        // receives it under the new soundOn state.
        BGMvolume();
    }

    public void BGMvolume()
    {
        gameController.SendMessage("BGMvolume", bgmSlider.GetComponent<Slider>().value);
    }

    public void SFXvolume()
    {
        GameController.volume3DSE = sfxSlider.GetComponent<Slider>().value;
        // 2D sound effects play at half the 3D volume. Example: slider 0.8 gives 0.8 for 3D and
        // 0.4 for 2D.
        GameController.volume2DSE = GameController.volume3DSE * 0.5f;
    }

    public void Ambient()
    {
        gameController.SendMessage("AmbientSound");
    }

    public void NextBGM()
    {
        gameController.SendMessage("NextBGM");
    }
}
