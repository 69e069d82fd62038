/*
 * In-level menu panel: Start plays the Open animation, and buttons close the panel, go to the main
 * or level-select scene, or open the rating link. Close only triggers the Close animation, while
 * CloseFinished removes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class Menu : MonoBehaviour {

    Animator animator;

    // Use this for initialization
    void Start () {
        animator = gameObject.GetComponent<Animator>();
        animator.SetTrigger("Open");
    }

    // Update is called once per frame
    void Update () {
    }

    public void buttonsCallback(string name)
    {
        if (GameObject.Find("SoundManager") != null) {
            GameObject.Find("SoundManager").GetComponent<SoundManager>().Touch();
        }

        if (name == "ButtonBack") {
            Close();
        }

        if (name == "ButtonMain") {
            Application.LoadLevel("MainScene");
        }

        if (name == "ButtonChooseLevel") {
            Application.LoadLevel("SelectScene");
        }

        if (name == "ButtonRateGame") {
            Application.OpenURL(MainScene.GOOGLEPLAY_RATE_URL);
        }
    }

    public void Close() {
        animator.SetTrigger("Close");
    }

    /// <summary>
    /// Destroys the whole panel; calling it before the Close animation ends cuts the animation
    /// short.
    /// </summary>
    public void CloseFinished() {
        Destroy(this.gameObject);
    }
}
