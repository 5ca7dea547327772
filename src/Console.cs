/*
 * Keeps a scrolling log for a UI Text: messages are appended to a buffer, which is trimmed once it
 * grows long.
 */
using UnityEngine;
using UnityEngine.UI;

public class Console : MonoBehaviour {

    private string text;

	// Use this for initialization
	void Start () {
        text = this.GetComponent<Text>().text;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ConsoleWrite(string message)
    {
        text = text + "\n" + message;
        // Over 4500 characters, the first 1000 are dropped and the rest is cut back to the next
        // newline, so no partial line remains. The buffer keeps growing in all states but is only
        // displayed while playing or after a timeout.
        if(text.Length > 4500)
        {
            text = text.Substring(1000);
            text = text.Substring(text.IndexOf('\n'));
        }
        if (GameController.state == GameController.GameState.PLAYING || 
            GameController.state == GameController.GameState.TIMEOUT)
        {
            GetComponent<Text>().text = text;
        }
    }

    public void ClearText()
    {
        text = string.Empty;
        GetComponent<Text>().text = string.Empty;
    }

}
