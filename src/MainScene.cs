/*
 * Main menu logic. It holds store links as static strings, which Menu also reads, and routes
 * button names to actions, playing the touch sound first when a SoundManager exists. More-games
 * opens the promotion panel, rate opens the rating link, play starts the intro scene and exit
 * quits.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class MainScene : MonoBehaviour {

    public static string GOOGLEPLAY_RATE_URL = "market://details?id=com.jaltelin.mhr";
    public static string GOOGLEPLAY_MORE_URL = "market://search?q=pub:JALTELIN%20GAMES";
    public static string AMAZON_RATE_URL = "http://www.amazon.com/gp/mas/dl/android?p=com.jaltelin.mhr";
    public static string AMAZON_MORE_URL = "http://www.amazon.com/gp/mas/dl/android?p=com.jaltelin.mhr&showAll=1";
    public static string ITUNES_RATE_URL = "itms://itunes.apple.com/app/idYOUR_APP_ID";
    public static string ITUNES_MORE_URL = "http://appstore.com/JALTELIN";

	// Use this for initialization
	void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    public void buttonsCallback(string button)
    {
        if (GameObject.Find("SoundManager") != null) {
            GameObject.Find("SoundManager").GetComponent<SoundManager>().Touch();
        }

        if (button == "ButtonMoreGames") {
            GameObject canvas = GameObject.Find("Canvas");
            // Parenting with worldPositionStays false keeps the spawn position as an offset from
            // the canvas; the panel's own Start then requests the feed.
            GameObject c = Instantiate(Resources.Load("CrossPromotion/CrossPromotionPrefab"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            c.transform.SetParent(canvas.transform, false);
        }

        if (button == "ButtonRateGame") {
            Application.OpenURL(GOOGLEPLAY_RATE_URL);
        }

        if (button == "ButtonPlay")
        {
            Application.LoadLevel("Movie1Scene");
        }

        if (button == "ButtonExit") {
            Application.Quit();
        }
    }
}
