// The host: does the Unity engine's part. It builds each scene's objects in code (only those that the
// scripts look up or that a button needs), runs the frames and takes the player's commands, one a line:
// press NAME, tap X Y, wait S, show, quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// One frame of a 60 per second loop; wait S runs Math.Round(S / frame) frames, so wait 0.5 runs 30
// frames and wait 0.005 runs none.
const float frame = 1 / 60f;
// With the invariant culture, float.TryParse reads wait 0.5 and show prints its numbers with a dot
// on any machine; Application.systemLanguage reads the UI culture, which this leaves alone.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

// Scenes get indices in the order they are added, so LoaderScene is index 0, which LoadScene(0)
// below loads, and Scene1 to Scene8 are indices 5 to 12.
SceneManager.AddScene("LoaderScene", () => Make("LoaderScene").AddComponent<LoaderScene>());
SceneManager.AddScene("MainScene", () => {
    Camera();
    GameObject canvas = Canvas();
    GameObject sound = Make("SoundManager");
    // The AudioSource goes on first because AddComponent runs a script's Awake at once on an
    // active object, so it is already there when SoundManager wakes.
    sound.AddComponent<AudioSource>();
    sound.AddComponent<SoundManager>();
    MainScene menu = Make("MainScene").AddComponent<MainScene>();
    Buttons(canvas, menu.buttonsCallback, "ButtonPlay", "ButtonMoreGames", "ButtonRateGame", "ButtonExit");
    GameObject fade = Make("Fade", canvas);
    fade.AddComponent<Image>();
    fade.AddComponent<Fade>();
});
SceneManager.AddScene("Movie1Scene", () => {
    Make("DialogLabel", Canvas()).AddComponent<Text>();
    Make("Background").AddComponent<Animator>();
    Make("Movie1Scene").AddComponent<Movie1Scene>();
});
SceneManager.AddScene("Movie2Scene", () => {
    Make("DialogLabel", Canvas()).AddComponent<Text>();
    Make("Movie2Scene").AddComponent<Movie2Scene>();
});
SceneManager.AddScene("SelectScene", () => {
    SelectScene select = Make("SelectScene").AddComponent<SelectScene>();
    Buttons(Canvas(), select.onButtonClick, new[] { "ButtonBack" }.Concat(Enumerable.Range(1, 8).Select(i => "Thumb" + i)).ToArray());
    GameObject.Find("Thumb1").GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/SceneSelect/scene1");
});
for (int level = 1; level <= 8; level++) {
    // The copy is needed because all closures of a for loop share its variable, so without it
    // every builder would see 9, the value that ends the loop.
    int n = level;
    SceneManager.AddScene("Scene" + n, () => Level(n));
}

Resources.AddPrefab("Prefabs/Menu", () => {
    GameObject g = Make("Menu");
    // When the Close clip has played for clipLength, 0.5 seconds or 30 frames, the animator sends
    // CloseFinished to the menu's scripts.
    g.AddComponent<Animator>().clipEvents["Close"] = "CloseFinished";
    Buttons(g, g.AddComponent<Menu>().buttonsCallback, "ButtonBack", "ButtonMain", "ButtonChooseLevel", "ButtonRateGame");
    return g;
});
Resources.AddPrefab("Prefabs/FinishMenu", () => {
    GameObject g = Make("FinishMenu");
    FinishMenu finish = g.AddComponent<FinishMenu>();
    Make("TextLabel", g).AddComponent<Text>().text = "Level complete!";
    Buttons(g, finish.ButtonsCallback, "ButtonNext");
    return g;
});
Resources.AddPrefab("Prefabs/TimeDialog", () => {
    GameObject g = Make("TimeDialog");
    Buttons(g, g.AddComponent<TimeDialog>().ButtonsCallbacks, "ButtonRestart");
    return g;
});
// The cross-promotion panel asks the stand-in ad server that the host starts, or the one AD_SERVER names.
string adServer = Environment.GetEnvironmentVariable("AD_SERVER") ?? new AdServer().Url;
Resources.AddPrefab("CrossPromotion/CrossPromotionPrefab", () => {
    GameObject g = Make("CrossPromotion");
    CrossPromotion promotion = g.AddComponent<CrossPromotion>();
    // SERVER_URL is set after AddComponent has already run CrossPromotion's Awake, so only Start
    // and later calls see the address.
    promotion.SERVER_URL = adServer;
    Make("Loading", g).AddComponent<Text>().text = "Loading...";
    for (int i = 1; i <= 3; i++) {
        // id is a new string each pass, so the three Download buttons pass "1", "2" and "3";
        // capturing i would give all of them 4.
        string id = i.ToString();
        GameObject thumb = Make("CrossThumb" + id, g);
        Make("Title", thumb).AddComponent<Text>();
        Make("Screenshot", thumb).AddComponent<Image>().color = new Color(1, 1, 1, 0);
        Make("Description", thumb).AddComponent<Text>();
        Button("Download", thumb, () => promotion.ButtonsCallback(id));
    }
    Button("Close", g, () => promotion.ButtonsCallback("Close"));
    return g;
});

bool running = true;
// Quitting ends the loop after the current command and cuts a wait short, since the wait checks
// running each frame.
Application.quitting += () => running = false;
// The first frame loads the loader scene, which loads the main menu as it starts.
SceneManager.LoadScene(0);
// Because RunFrame keeps loading while a load is pending, the main menu is built and started
// within this same call.
SceneManager.RunFrame(0);

string line;
while (running && (line = Console.ReadLine()) != null) {
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0) continue;
    if (w[0] == "press" && w.Length == 2) Press(w[1]);
    else if (w[0] == "tap" && w.Length == 3 && float.TryParse(w[1], out float x) && float.TryParse(w[2], out float y)) {
        Input.Click(x, y, false);
        SceneManager.RunFrame(frame);
    }
    else if (w[0] == "wait" && w.Length == 2 && float.TryParse(w[1], out float seconds))
        for (int i = 0; i < Math.Round(seconds / frame) && running; i++) SceneManager.RunFrame(frame);
    else if (w[0] == "show") Show();
    else if (w[0] == "quit") running = false;
    else Console.WriteLine("cannot follow: " + line);
}

// That frame the mouse is down over a UI element, and the button's call is made first, as the event system does.
static void Press(string path)
{
    // Find matches the end of each active object's path, so NAME may be CrossThumb2/Download,
    // while a bare Download gets the first such button made.
    Button button = GameObject.Find(path)?.GetComponent<Button>();
    if (button == null) {
        Console.WriteLine("no button " + path);
        return;
    }
    // The click is over UI at the screen centre, so scripts asking the event system whether the
    // pointer is over UI see that it is, this frame.
    Input.Click(640, 360, true);
    // A failing callback is printed and the frame still runs, so the command loop goes on.
    try { button.onClick(); }
    catch (Exception e) { Console.WriteLine("error: " + e); }
    SceneManager.RunFrame(frame);
}

// Each active object with its screen position (UI under the canvas is laid out in screen pixels) and what it shows.
static void Show()
{
    Camera camera = UnityEngine.Camera.main;
    foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) {
        string path = PathOf(t);
        // Objects under the canvas already hold screen pixels, since the canvas sits at 640,360,
        // the centre of the 1280x720 screen; without a main camera, world positions print
        // unchanged.
        Vector3 p = path.StartsWith("Canvas") || camera == null ? t.position : camera.WorldToScreenPoint(t.position);
        string s = $"{path} at {p.x:0},{p.y:0}";
        if (t.GetComponent<Text>() is Text text) s += $" text=\"{text.text}\" alpha={text.color.a:0.##}";
        if (t.GetComponent<Image>() is Image image) s += Shows(image.sprite, image.color) + $" fill={image.fillAmount:0.##}";
        if (t.GetComponent<SpriteRenderer>() is SpriteRenderer sprite) s += Shows(sprite.sprite, sprite.color);
        if (t.GetComponent<Camera>() is Camera c) s += $" aspect={c.aspect:0.###}";
        if (t.GetComponent<ParticleSystem>() is ParticleSystem particles && particles.isPlaying) s += " playing";
        Console.WriteLine(s);
    }
}

static string Shows(Sprite sprite, Color color) =>
    $" sprite={(sprite == null ? "none" : sprite.texture == null ? sprite.name : $"{sprite.texture.width}x{sprite.texture.height}")} alpha={color.a:0.##}";

static string PathOf(Transform t) => t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;

static GameObject Make(string name, GameObject parent = null)
{
    GameObject g = new GameObject(name);
    // With worldPositionStays false the new object keeps its local position of 0,0,0, so it starts
    // at its parent's position.
    if (parent != null) g.transform.SetParent(parent.transform, false);
    return g;
}

static GameObject Canvas()
{
    GameObject canvas = Make("Canvas");
    canvas.transform.position = new Vector3(640, 360, 0);
    return canvas;
}

static void Camera()
{
    GameObject camera = Make("Main Camera");
    camera.tag = "MainCamera";
    camera.transform.position = new Vector3(0, 0, -10);
    camera.AddComponent<Camera>();
    camera.AddComponent<CameraAspect>();
}

static GameObject Button(string name, GameObject parent, Action click)
{
    GameObject g = Make(name, parent);
    g.AddComponent<Image>();
    g.AddComponent<Button>().onClick = click;
    return g;
}

// Buttons that call the same method with their own names, as the inspector wires them.
static void Buttons(GameObject parent, Action<string> call, params string[] names)
{
    // foreach gives each pass its own name, so ButtonPlay, for one, calls the callback with
    // "ButtonPlay".
    foreach (string name in names) Button(name, parent, () => call(name));
}

// A level: five items, each tagged Item, that fly to their slots on the items panel at the bottom.
static void Level(int n)
{
    const int items = 5;
    Camera();
    GameObject canvas = Canvas();
    GameObject events = Make("EventSystem");
    events.AddComponent<EventSystem>();
    events.AddComponent<StandaloneInputModule>();
    Make("HintBackground", canvas).AddComponent<Image>();
    Make("Progress", canvas).AddComponent<Image>();
    foreach (string effect in new[] { "EffectDots", "EffectTouch", "EffectHint", "EffectTimer" }) {
        GameObject g = Make(effect);
        g.AddComponent<ParticleSystem>();
        g.AddComponent<Renderer>();
    }
    Scene scene = Make("Scene").AddComponent<Scene>();
    scene.currentScene = n;
    scene.needFind = items;
    for (int i = 0; i < items; i++) {
        GameObject slot = Make("Slot" + (i + 1));
        // Slots sit in a row at y -4, x from -4 to 4 in steps of 2, so Slot3 is at 0,-4.
        slot.transform.position = new Vector3(-4 + 2 * i, -4, 0);
        slot.AddComponent<SpriteRenderer>();
        GameObject item = Make("Item" + (i + 1));
        item.tag = "Item";
        // Items sit 2.5 apart at x -5 to 5 with y 3 or 1 by turn, e.g. Item2 at -2.5,1; with 1x1
        // colliders no tap can hit two items.
        item.transform.position = new Vector3(-5 + 2.5f * i, i % 2 == 0 ? 3 : 1, 0);
        item.AddComponent<SpriteRenderer>().sortingOrder = 10;
        item.AddComponent<Collider2D>();
        // Each item gets the slot with its own number as connectedItem.
        item.AddComponent<Item>().connectedItem = slot;
    }
    Buttons(canvas, scene.buttonsCallback, "Hint", "ButtonMenu");
}
