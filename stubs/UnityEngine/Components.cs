// A plain stand-in for the Unity engine, not Unity itself: the camera, renderers, physics, animation,
// sound and input, as far as the scripts and the host use them. No picture or sound is made.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public static class Time
{
    public static float deltaTime { get; internal set; }
}

// An orthographic camera over a 1280x720 screen.
public class Camera : Component
{
    public int pixelWidth = 1280, pixelHeight = 720;
    public float orthographicSize = 5;
    float? aspectSet;

    public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

    public float aspect { get => aspectSet ?? (float)pixelWidth / pixelHeight; set => aspectSet = value; }

    public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(
        (p.x / pixelWidth * 2 - 1) * orthographicSize * aspect, (p.y / pixelHeight * 2 - 1) * orthographicSize, p.z);

    public Vector3 WorldToScreenPoint(Vector3 w)
    {
        Vector3 d = w - transform.position;
        return new Vector3((d.x / (orthographicSize * aspect) + 1) / 2 * pixelWidth, (d.y / orthographicSize + 1) / 2 * pixelHeight, d.z);
    }

    public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), Vector3.forward);
}

public class Renderer : Component
{
    public int sortingOrder;
}

public class SpriteRenderer : Renderer
{
    public Sprite sprite;
    public Color color = Color.white;
}

public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
}

// A 1x1 box around its object.
public class Collider2D : Component { }

public struct RaycastHit2D
{
    public Collider2D collider;
    public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
}

public static class Physics2D
{
    // The camera looks along z, so the ray meets the first collider whose box holds its origin.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
    {
        foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>()) {
            Vector3 p = c.transform.position;
            if (Math.Abs(p.x - origin.x) <= 0.5f && Math.Abs(p.y - origin.y) <= 0.5f) return new RaycastHit2D { collider = c };
        }
        return new RaycastHit2D();
    }
}

// Plays a triggered clip for clipLength seconds; at its end the clip's animation event, if any, is sent
// to the object's scripts.
public class Animator : Component
{
    public readonly Dictionary<string, string> clipEvents = new Dictionary<string, string>();
    public float clipLength = 0.5f;
    string clip;
    float time;

    public void SetTrigger(string name) { clip = name; time = 0; }
    public void Stop() => clip = null;

    internal override void Tick()
    {
        if (clip == null || (time += Time.deltaTime) < clipLength) return;
        string ended = clip;
        clip = null;
        if (clipEvents.TryGetValue(ended, out string message)) gameObject.SendMessage(message);
    }
}

public class AudioClip : Object { }

public class AudioSource : Component
{
    public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip?.name);
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

public struct Touch
{
    public int fingerId;
    public TouchPhase phase;
}

// A mouse and no touch screen. The host clicks for one frame with Click.
public static class Input
{
    static bool down;
    internal static bool overUI;
    public static Vector3 mousePosition { get; private set; }
    public static int touchCount => 0;
    public static Touch[] touches => new Touch[0];

    public static bool GetMouseButtonDown(int button) => button == 0 && down;

    public static void Click(float x, float y, bool onUI)
    {
        mousePosition = new Vector3(x, y, 0);
        down = true;
        overUI = onUI;
    }

    internal static void EndFrame() => down = overUI = false;
}
