using UnityEngine;
using UnityEngine.UI;

public class TimeDialog : MonoBehaviour {
	public int currentScene = 1;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void ButtonsCallbacks(string name) {
		if( GameObject.Find("SoundManager") != null ) {
			GameObject.Find("SoundManager").GetComponent<SoundManager>().Touch();
		}
		// Restart reloads by the current scene index, so it works in any level without using
		// currentScene.
		if(name == "ButtonRestart") {
			Application.LoadLevel(Application.loadedLevel);
		}
	}

}
