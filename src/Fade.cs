using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts fully opaque and loses half its alpha per second, so it disappears after about two
/// seconds and then destroys itself.
/// </summary>
public class Fade : MonoBehaviour {

    Image fade;

	// Use this for initialization
	void Start () {
        fade = gameObject.GetComponent<Image>();

        Color c = fade.color;
        c.a = 1;
        fade.color = c;
 
    }

    // Update is called once per frame
    void Update () {
        Color c = fade.color;
        c.a -= Time.deltaTime / 2;
        fade.color = c;

        if (c.a <= 0) {
            Destroy(gameObject);
        }
    }
}
