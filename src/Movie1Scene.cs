using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Movie1Scene : MonoBehaviour {

    /// <summary>
    /// Keys are the strings "0" to "2", so lineIndex.ToString() finds them.
    /// </summary>
    Hashtable dialogText;
    Text dialog;
    float timer;
    int lineIndex;
    Animator backgroundAnimator;
    bool stop;
    bool fadingOut;
    bool fadingIn;

	// Use this for initialization
	void Start () {

        timer = 0;
        stop = false;
        fadingOut = false;
        fadingIn = false;

        dialog = GameObject.Find("DialogLabel").GetComponent<Text>();
        backgroundAnimator = GameObject.Find("Background").GetComponent<Animator>();

        Hashtable normalLanguage = new Hashtable();
        normalLanguage["0"] = "This forest makes me feel uneasy...";
        normalLanguage["1"] = "There is no one at all on this road";
        normalLanguage["2"] = "What's this?! What's wrong with my car? What the...";

        Hashtable russianLanguage = new Hashtable();
        russianLanguage["0"] = "Каждый раз проезжая по этой глуши мне становиться не по себе...";
        russianLanguage["1"] = "Ни души на всю округу, только лес";
        russianLanguage["2"] = "Что это за звук?! Что с моей машиной? Что за...";

        lineIndex = 0;

        dialogText = normalLanguage;
        if (Application.systemLanguage == SystemLanguage.Russian) {
            dialogText = russianLanguage;
        }

        dialog.text = (string)dialogText["0"];
    }

    // Update is called once per frame
    void Update () {

        timer += Time.deltaTime;
        if (stop == false && timer > 7) {
            lineIndex++;
            timer = 0;

            fadingOut = true;

            if (lineIndex == dialogText.Count - 1) {
                stop = true;
                backgroundAnimator.Stop();
            }
            
        }

        if (fadingOut) {
            Color c = dialog.color;
            // Alpha falls by 2 per second, so each fade lasts about half a second; the text
            // changes only at alpha 0, so the swap is not seen.
            c.a -= Time.deltaTime * 2;
            dialog.color = c;

            if (c.a <= 0) {
                fadingOut = false;
                fadingIn = true;

                dialog.text = (string)dialogText[lineIndex.ToString()];
                

            }
        }

        if (fadingIn) {
            Color c = dialog.color;
            c.a += Time.deltaTime * 2;
            dialog.color = c;

            if (c.a >= 1) {
                fadingIn = false;
            }
        }

        if (stop && timer > 5) {
            timer = 0;
            Application.LoadLevel("Movie2Scene");
        }

        // A click skips the remaining captions at any time.
        if (Input.GetMouseButtonDown(0)) {
            Application.LoadLevel("Movie2Scene");
        }

    }
}
