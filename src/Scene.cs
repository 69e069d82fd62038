/*
 * Runs a hidden-object level against a clock. Start caches the timer bar, hint bar and particle
 * effects, may show an ad and logs an analytics event. Each Update counts the time down into the
 * timer bar and animates the hint cooldown. On a click not over UI, it either sends a tagged Item
 * to its slot and counts it, or takes 30 seconds on a miss. Time running out shows TimeDialog,
 * while finding needFind items unlocks the next level and shows FinishMenu. The finished flag and
 * an open menu both freeze Update.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Analytics;
using System.Collections.Generic;

using UnityEngine.Advertisements;

public class Scene : MonoBehaviour {

    // Properties

    public int currentScene = 1;
    /// <summary>
    /// Number of items still to find; it falls by one on each hit and finishes the level at 0.
    /// </summary>
    public int needFind = 10;
    /// <summary>
    /// Level time limit in seconds; currentSec starts from it and the bar shows their ratio.
    /// </summary>
    public float timeSec = 60;

    float currentSec = 60;

    // State

    GameObject menu = null;

    /// <summary>
    /// Hint button background whose fill acts as the cooldown: 0.95 or more means a hint can be
    /// used.
    /// </summary>
    Image hintProgressBar;
    /// <summary>
    /// cleanHint drains the hint bar after a hint, then hands over to fillHint, which refills it
    /// slowly.
    /// </summary>
    bool cleanHint = false;
    bool fillHint;

    GameObject effectDots;
    ParticleSystem effectDotsPS;
    GameObject effectTouch;
    ParticleSystem effectTouchPS;
    GameObject effectHint;
    ParticleSystem effectHintPS;
    GameObject effectTimer;
    ParticleSystem effectTimerPS;

    bool redProgress = false;
    Image progressBar;

    bool finished = false;

    // Use this for initialization
    void Start () {
        currentSec = timeSec;
        finished = false;

        hintProgressBar = GameObject.Find("HintBackground").GetComponent<Image>();
        progressBar = GameObject.Find("Progress").GetComponent<Image>();

        effectDots = GameObject.Find("EffectDots");
        effectDotsPS = effectDots.GetComponent<ParticleSystem>();
        effectDotsPS.GetComponent<Renderer>().sortingOrder = 29;

        effectTouch = GameObject.Find("EffectTouch");
        effectTouchPS = effectTouch.GetComponent<ParticleSystem>();
        effectTouchPS.GetComponent<Renderer>().sortingOrder = 29;

        effectHint = GameObject.Find("EffectHint");
        effectHintPS = effectHint.GetComponent<ParticleSystem>();

        effectTimer = GameObject.Find("EffectTimer");
        effectTimerPS = effectTimer.GetComponent<ParticleSystem>();
        effectTimerPS.GetComponent<Renderer>().sortingOrder = 29;

        AdsController();

        string eventName = "RunScene";
        var param = new Dictionary<string, object>();
        param.Add("scene", currentScene);
        Analytics.CustomEvent(eventName, param);
    }

    // Update is called once per frame
    void Update () {
        // While the level is finished or the menu panel is open, the clock, the hint cooldown and
        // clicks all pause.
        if (finished || menu != null) {
            return;
        }

        currentSec -= Time.deltaTime;
        // With timeSec 60, 21 s left gives 0.35, which switches the bar to the red sprite below.
        progressBar.fillAmount = currentSec / timeSec;

        // красная надпись
        if (progressBar.fillAmount <= 0.35 && redProgress == false) {
            progressBar.sprite = Resources.Load<Sprite>("Images/Other/t_board_timeRed");
        }

        // если время закончилось
        if (progressBar.fillAmount <= 0) {
            // fillAmount is clamped to 0..1, so a negative currentSec after a miss penalty still
            // lands here; finished stops later frames from opening a second dialog.
            finished = true;
            
            GameObject canvas = GameObject.Find("Canvas");
            GameObject c = Instantiate(Resources.Load("Prefabs/TimeDialog"), new Vector3(0, 600, 0), Quaternion.identity) as GameObject;
            TimeDialog t = c.GetComponent<TimeDialog>();
            // The dialog is told which level was running.
            t.currentScene = currentScene;
            c.transform.SetParent(canvas.transform, false);

            // analytics

            string eventName = "RestartScene";
            var param = new Dictionary<string, object>();
            param.Add("scene", currentScene);
            Analytics.CustomEvent(eventName, param);
        }

        // эффект подсказки - обесцвечиваем
        if (cleanHint) {
            // Drains at 1 per second, so going from full to 0.11 takes just under a second.
            hintProgressBar.fillAmount -= Time.deltaTime;

            if (hintProgressBar.fillAmount <= 0.11f) {
                cleanHint = false;
                fillHint = true;
            }
        }

        // затем снова заполняем из-за бага с ребаундингом изображения
        if (fillHint) {
            // Refills at 0.01 per second, so going from 0.11 to 0.95 takes 84 seconds, which is
            // the real hint cooldown.
            hintProgressBar.fillAmount += Time.deltaTime * 0.01f;

            if (hintProgressBar.fillAmount >= 0.95f) {
                fillHint = false;
            }
        }

        // check UGUI.
        bool pointerOverUI = false;
        // The touch module checks every touch still in progress by finger id, and other modules
        // check the mouse pointer; a press on UI must not count as a miss.
        if (EventSystem.current.currentInputModule is TouchInputModule) {
            for (int i = 0; i < Input.touchCount; i++) {
                Touch touch = Input.touches[i];
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
                    continue;
                }
                if (EventSystem.current.IsPointerOverGameObject(Input.touches[i].fingerId)) {
                    pointerOverUI = true;
                    break;
                }
            }
        }
        else {
            pointerOverUI = EventSystem.current.IsPointerOverGameObject();
        }

        if (Input.GetMouseButtonDown(0) && pointerOverUI == false) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // The 2D raycast follows the camera ray; only colliders tagged Item count as finds,
            // and a hit on anything else does nothing.
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);

            if (hit) {
                if (hit.collider.tag == "Item") {
                    
                    GameObject i = hit.collider.gameObject;
                    Item item = i.GetComponent<Item>();
                    item.MoveOnPanel();

                    // звук объекта
                    if (GameObject.Find("SoundManager") != null) {
                        GameObject.Find("SoundManager").GetComponent<SoundManager>().Item();
                    }

                    needFind--;

                    if (needFind == 0) {
                        finished = true;

                        int nextScene = currentScene + 1;
                        // Unlocks the next level; for example, finishing level 3 stores
                        // sceneOpened4 = 1.
                        PlayerPrefs.SetInt("sceneOpened" + nextScene, 1);

                        GameObject canvas = GameObject.Find("Canvas");
                        GameObject c = Instantiate(Resources.Load("Prefabs/FinishMenu"), new Vector3(0, 600, 0), Quaternion.identity) as GameObject;
                        c.transform.SetParent(canvas.transform, false);
                        FinishMenu f = c.GetComponent<FinishMenu>();
                        // FinishMenu maps nextScene to the scene to load; 9 follows the last level
                        // and also gets the game-over text.
                        f.nextScene = nextScene;

                        if (nextScene == 9) {
                            f.SetText("Congratulations!\n The game is over");
                        }

                        // analytics

                        string eventName = "FinishScene";
                        var param = new Dictionary<string, object>();
                        param.Add("scene", currentScene);
                        // Elapsed time includes any miss penalties; for example, a 60 s limit with
                        // 20 s left reports 40.
                        param.Add("time", timeSec - currentSec);
                        Analytics.CustomEvent(eventName, param);
                    }
                }
            }
            else {
                // A click that hits no collider costs 30 seconds, which is half the bar when
                // timeSec is 60.
                currentSec -= 30;
                progressBar.fillAmount = currentSec / timeSec;
            }

            // The touch effect plays at every counted click, hit or miss, and keeps its own z.
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            effectTouch.transform.position = new Vector3(pos.x, pos.y, effectTouch.transform.position.z);
            effectTouchPS.Play();
        }
    }

    public void buttonsCallback(string name) {

        if (name == "Hint") {
            Hint();
        }

        if (name == "ButtonMenu") {
            Menu();
        }
        
    }

    private void Menu() {

        if (GameObject.Find("SoundManager") != null) {
            GameObject.Find("SoundManager").GetComponent<SoundManager>().Touch();
        }

        // The button toggles: the first press creates the menu, which pauses Update, and the next
        // press closes it and resumes play.
        if (menu == null) {
            GameObject canvas = GameObject.Find("Canvas");
            menu = Instantiate(Resources.Load("Prefabs/Menu"), new Vector3(0, 600, 0), Quaternion.identity) as GameObject;
            menu.transform.SetParent(canvas.transform, false);
        } else {
            Menu m = menu.GetComponent<Menu>();
            m.Close();
            menu = null;
        }
    }

    private void Hint() {
        // Hints are refused while the cooldown bar is below 0.95.
        if (hintProgressBar.fillAmount < 0.95f) {
            return;
        }

        // звук подсказки
        if (GameObject.Find("SoundManager") != null) {
            GameObject.Find("SoundManager").GetComponent<SoundManager>().Hint();
        }

        // подсказка
        GameObject g = GameObject.FindWithTag("Item");
        // Any one active object tagged Item is highlighted; with none left, the cooldown does not
        // start.
        if (g != null) {
            cleanHint = true;

            effectHint.transform.position = new Vector3(g.transform.position.x, g.transform.position.y, effectHint.transform.position.z);
            // The effect sorts one below the item's sprite, so it draws behind the item.
            effectHintPS.GetComponent<Renderer>().sortingOrder = g.GetComponent<SpriteRenderer>().sortingOrder - 1;
            effectHintPS.Play();
        }
    }

    private void AdsController() {
        // Level 1 gets no ad; other levels initialise ads with test mode off and show one when
        // ready.
        if (currentScene == 1) {
            return;
        }

        if (Advertisement.isSupported) {
            Advertisement.Initialize("YOUR_GAME_ID", false);
            StartCoroutine(ShowAdsWhenReady());
        }
    }
    
    private IEnumerator ShowAdsWhenReady() {
        // Polls once per frame until an ad is ready, then shows it once.
        while (!Advertisement.isReady()) {
            yield return null;
        }
        Advertisement.Show();
    }

}
