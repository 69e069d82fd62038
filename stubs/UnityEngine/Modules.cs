// A plain stand-in for the Unity engine, not Unity itself: UI, event system, analytics, ads and the scene
// registry with its frame loop. Analytics events and ads are printed; no service is reached.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
    }

    // The call that the inspector wires to the button.
    public class Button : Component
    {
        public Action onClick;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Component
    {
        public static EventSystem current => Object.FindObjectsOfType<EventSystem>().LastOrDefault();
        public BaseInputModule currentInputModule => GetComponent<BaseInputModule>();
        public bool IsPointerOverGameObject() => Input.overUI;
        public bool IsPointerOverGameObject(int pointerId) => Input.overUI;
    }

    public class BaseInputModule : Component { }
    public class StandaloneInputModule : BaseInputModule { }
    public class TouchInputModule : BaseInputModule { }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Console.WriteLine("analytics: " + customEventName + " " + string.Join(" ", eventData.Select(p => p.Key + "=" + p.Value)));
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool initialized;
        public static bool isSupported => true;
        public static void Initialize(string gameId, bool testMode) => initialized = true;
        public static bool isReady() => initialized;
        public static void Show() => Console.WriteLine("ad shown");
    }
}

namespace UnityEngine.SceneManagement
{
    // The scenes in build order, each made by the host's builder, and the frame loop.
    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int pending = -1;
        internal static int loadedIndex;

        public static void AddScene(string name, Action build) => scenes.Add((name, build));
        public static void LoadScene(string name) => pending = scenes.FindIndex(s => s.name == name);
        public static void LoadScene(int index) => pending = index;

        // Coroutines, Start, Update; at the end destroyed objects go, and a loaded scene replaces all but the
        // kept objects and its scripts start at once, so that it is never seen before they have.
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            MonoBehaviour.RunCoroutines();
            Component[] components = Object.FindObjectsOfType<Component>();
            Begin(components);
            foreach (Component c in components) if (c && c.gameObject.activeInHierarchy) c.Tick();
            Input.EndFrame();
            Object.DestroyPending();
            while (pending >= 0) {
                loadedIndex = pending;
                pending = -1;
                foreach (GameObject g in GameObject.all.Where(g => !g.kept && g.transform.parent == null).ToArray()) Object.Destroy(g);
                Object.DestroyPending();
                Console.WriteLine("scene: " + scenes[loadedIndex].name);
                scenes[loadedIndex].build();
                Begin(Object.FindObjectsOfType<Component>());
                Object.DestroyPending();
            }
        }

        static void Begin(Component[] components)
        {
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>()) if (m) m.Begin();
        }
    }
}
