/*
 * Loads MainScene as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoaderScene : MonoBehaviour {

    void Start() {
        Application.LoadLevel("MainScene");
    }
}
