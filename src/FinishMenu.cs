/*
 * Handles the level-complete panel. It plays the touch sound when a SoundManager exists, and on
 * ButtonNext loads the level chosen by nextScene, which Scene sets after creating the prefab.
 * SetText replaces the panel's message.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FinishMenu : MonoBehaviour {

    public int nextScene = 1;

	// Use this for initialization
	void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    public void ButtonsCallback(string name) {
        
        if (GameObject.Find("SoundManager") != null) {
            GameObject.Find("SoundManager").GetComponent<SoundManager>().Touch();
        }

        // nextScene values 2 to 8 load Scene2 to Scene8 and 9 returns to MainScene; any other
        // value, including the default 1, loads nothing.
        if (name == "ButtonNext") {
            if (nextScene == 2) {
                Application.LoadLevel("Scene2");
            }
            if (nextScene == 3) {
                Application.LoadLevel("Scene3");
            }
            if (nextScene == 4) {
                Application.LoadLevel("Scene4");
            }
            if (nextScene == 5) {
                Application.LoadLevel("Scene5");
            }
            if (nextScene == 6) {
                Application.LoadLevel("Scene6");
            }
            if (nextScene == 7) {
                Application.LoadLevel("Scene7");
            }
            if (nextScene == 8) {
                Application.LoadLevel("Scene8");
            }
            if (nextScene == 9) {
                Application.LoadLevel("MainScene");
            }
        }

    }

    public void SetText(string str) {
        // Only the first direct child named TextLabel is changed; with no such child the call does
        // nothing.
        foreach (Transform child in transform) {
            if (child.gameObject.name == "TextLabel") {
                Text t = child.gameObject.GetComponent<Text>();
                t.text = str;
                break;
            }
        }
    }
}
