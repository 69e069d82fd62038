/*
 * Scene selection screen. On start it shows the real thumbnail for each of scenes 2 to 8 whose
 * PlayerPrefs key "sceneOpened" plus the scene number holds 1. On a click it plays a touch sound,
 * then loads the main scene, scene 1, or a scene whose key holds 1.
 */
using UnityEngine;
using UnityEngine.UI;


public class SelectScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Scene 1 is left out because it has no unlock key, and its thumb loads with no check.
		for (int i = 2; i <= 8; i++) {
			int opened = PlayerPrefs.GetInt ("sceneOpened" + i, 0);
			if (opened == 1) {
				// For Find to return them, objects named Thumb2 to Thumb8 must exist and be
				// active.
				GameObject thumbTemp = GameObject.Find ("Thumb" + i);
				Image img = thumbTemp.GetComponent<Image>();
				// For example, i = 3 loads the sprite at "Images/SceneSelect/scene3".
				img.sprite = Resources.Load<Sprite>("Images/SceneSelect/scene"+i);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	// метод вызывается при нажатии на кнопки
	// name - имя охватившей компоненты
	// нядмо определить имя компоненты для тех кнопок, которые тут обрабатываются
	public void onButtonClick(string name) {
		// The sound plays only when a SoundManager object is present in the loaded scenes.
		if( GameObject.Find("SoundManager") != null ) {
			GameObject.Find("SoundManager").GetComponent<SoundManager>().Touch();
		}
		if (name == "ButtonBack") {
				Application.LoadLevel ("MainScene");
		}
		if (name == "Thumb1") {
				Application.LoadLevel ("Scene1");
		}

		// When the key is missing or holds anything but 1, the click only plays the sound.
		if (name == "Thumb2") {
			int opened = PlayerPrefs.GetInt("sceneOpened2", 0);
			if (opened == 1){
				Application.LoadLevel ("Scene2");
			}
		}
		if (name == "Thumb3") {
			int opened = PlayerPrefs.GetInt("sceneOpened3", 0);
			if (opened == 1){
				Application.LoadLevel ("Scene3");
			}
		}
		if (name == "Thumb4") {
			int opened = PlayerPrefs.GetInt("sceneOpened4", 0);
			if (opened == 1){
				Application.LoadLevel ("Scene4");
			}
		}
		if (name == "Thumb5") {
			int opened = PlayerPrefs.GetInt("sceneOpened5", 0);
			if (opened == 1){
				Application.LoadLevel ("Scene5");
			}
		}
		if (name == "Thumb6") {
			int opened = PlayerPrefs.GetInt("sceneOpened6", 0);
			if (opened == 1){
				Application.LoadLevel ("Scene6");
			}
		}
		if (name == "Thumb7") {
			int opened = PlayerPrefs.GetInt("sceneOpened7", 0);
			if (opened == 1){
				Application.LoadLevel ("Scene7");
			}
		}
		if (name == "Thumb8") {
			int opened = PlayerPrefs.GetInt("sceneOpened8", 0);
			if (opened == 1){
				Application.LoadLevel ("Scene8");
			}
		}
	}
}
