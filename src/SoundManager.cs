using UnityEngine;

/// <summary>
/// Single sound player kept alive across scene loads; only the first instance survives.
/// </summary>
public class SoundManager : MonoBehaviour {
	private static SoundManager instance; // статич экзампляр объекта
	private AudioClip touchSound; // переменные для звуков
	private AudioClip hintSound;
	private AudioClip itemSound;
	private AudioClip mainMusic;
	private AudioSource audio; // проигрыватель звука
	private int s; 

	public static SoundManager GetInstance() { // функция вернет статич объект
		return instance;
	}

	// Update is called once per frame
	void Update () {
	}

	void Awake() {
		// если экземпляр уже создан и это не он, повторно появившийся игровой объект уничтожается
		if(instance != null && instance != this) {
			Destroy(this.gameObject); // уничтожить объект, объектом может быть любой игровой объект(Button и тп)
			return;
		}
		// Loading happens only in the surviving instance, so duplicates never touch Resources.
		instance = this;
		// при переходах между сценами этот объект не будет уничтожаться
		DontDestroyOnLoad(this.gameObject); 
		// Requires an AudioSource on the same object; without one, Touch, Hint and Item throw.
		audio = gameObject.GetComponent("AudioSource") as AudioSource; 
		touchSound = Resources.Load("Sounds/touch") as AudioClip;
		mainMusic = Resources.Load("Sounds/musicMain") as AudioClip;
		hintSound = Resources.Load("Sounds/hint") as AudioClip;
		itemSound = Resources.Load("Sounds/item") as AudioClip;
	}

	public void Touch(){
		audio.PlayOneShot (touchSound);
	}

	public void Hint(){
		audio.PlayOneShot (hintSound);
	}

	public void Item(){
		audio.PlayOneShot (itemSound);
	}
}
