using UnityEngine;
using UnityEngine.UI;

public class CameraAspect : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        // Forces a fixed aspect ratio on the main camera, whatever the screen's actual
        // proportions.
        Camera.main.aspect = 1.3333334f;
    }
}
