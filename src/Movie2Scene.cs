/*
 * Second intro caption sequence, working like the first but with 5-second steps and no background
 * animation. Lines are chosen by system language, faded out, swapped at zero alpha and faded back
 * in. Once the last line has shown for 5 seconds, or on a click, the level-select scene loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Movie2Scene : MonoBehaviour {

    Hashtable dialogText;
    Text dialog;
    float timer;
    int lineIndex;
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

        Hashtable normalLanguage = new Hashtable();
        normalLanguage["0"] = "My phone does not work, what should I do now?!";
        normalLanguage["1"] = "I saw a house not far away, perhaps there is a phone. I have to go there...";
        normalLanguage["2"] = "But first I will take some things";

        Hashtable russianLanguage = new Hashtable();
        russianLanguage["0"] = "Мой телефон тоже не работает, что теперь делать?!";
        russianLanguage["1"] = "Я проезжала дом, возможно, там есть телефон, нужно идти к этому дому...";
        russianLanguage["2"] = "Но прежде я должна взять некоторые вещи";

        lineIndex = 0;

        dialogText = normalLanguage;
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            dialogText = russianLanguage;
        }

        dialog.text = (string)dialogText["0"];
    }

    // Update is called once per frame
    void Update () {

        timer += Time.deltaTime;
        if (stop == false && timer > 5) {
            lineIndex++;
            timer = 0;

            fadingOut = true;

            if (lineIndex == dialogText.Count - 1) {
                stop = true;
            }

        }

        if (fadingOut) {
            Color c = dialog.color;
            c.a -= Time.deltaTime * 2;
            dialog.color = c;

            // Fading in is enabled in the same frame as the swap, so the new line starts rising
            // from near zero alpha.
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
            Application.LoadLevel("SelectScene");
        }

        // Any click goes straight to level selection.
        if (Input.GetMouseButtonDown(0)) {
            Application.LoadLevel("SelectScene");
        }

    }
}
