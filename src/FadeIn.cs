using UnityEngine;
using UnityEngine.UI;

public class FadeIn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Hides the fade overlay's image.
    /// </summary>
    public void Disable()
    {
        GetComponent<Image>().enabled = false;
    }
}
