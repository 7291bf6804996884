using UnityEngine;

public class Loading : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        // This intermediate scene exists so "InGame" loads in the background while the loading
        // screen shows.
        Application.LoadLevelAsync("InGame");
	}
}
