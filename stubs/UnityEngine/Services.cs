// A plain stand-in for the Unity engine, not Unity itself: the application, saved settings, resources and
// downloads. What a phone would do (open a store, quit, log) is printed instead.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public enum SystemLanguage { English, Russian }

public static class Application
{
    public static event Action quitting;
    public static int loadedLevel => SceneManager.loadedIndex;
    public static SystemLanguage systemLanguage =>
        CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;

    public static void LoadLevel(string name) => SceneManager.LoadScene(name);
    public static void LoadLevel(int index) => SceneManager.LoadScene(index);
    public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);

    public static void Quit()
    {
        Console.WriteLine("quit");
        quitting?.Invoke();
    }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine("log: " + message);
}

public static class SystemInfo
{
    public static string deviceUniqueIdentifier => Environment.MachineName;
}

// Saved as key=value lines in PlayerPrefs.txt in the working folder.
public static class PlayerPrefs
{
    const string file = "PlayerPrefs.txt";
    static Dictionary<string, int> values;

    static Dictionary<string, int> Values => values ??= File.Exists(file)
        ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
        : new Dictionary<string, int>();

    public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int v) ? v : defaultValue;

    public static void SetInt(string key, int value)
    {
        Values[key] = value;
        File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
    }
}

// Prefabs are the host's builders; sprites (.png) and sounds are files under Resources/ beside the program.
// As in Unity, a path loads once and then gives the same asset.
public static class Resources
{
    static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

    public static void AddPrefab(string path, Func<GameObject> build) => assets[path] = new GameObject(Path.GetFileName(path), build);

    public static Object Load(string path)
    {
        if (assets.TryGetValue(path, out Object asset)) return asset;
        string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
        string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
        string name = Path.GetFileName(path);
        return assets[path] = file == null ? null : file.EndsWith(".png") ? new Sprite { name = name } : new AudioClip { name = name };
    }

    public static T Load<T>(string path) where T : Object => Load(path) as T;
}

public class Texture2D : Object
{
    public int width { get; internal set; }
    public int height { get; internal set; }
    public Texture2D(int width, int height) { this.width = width; this.height = height; }
}

public class Sprite : Object
{
    public Texture2D texture { get; private set; }
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = "" };
}

// An HTTP GET, done by the time the constructor returns.
public class WWW
{
    static readonly HttpClient http = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };
    public byte[] bytes { get; } = new byte[0];
    public string error { get; }
    public string text => System.Text.Encoding.UTF8.GetString(bytes);

    public WWW(string url)
    {
        try {
            HttpResponseMessage response = http.GetAsync(url).Result;
            bytes = response.Content.ReadAsByteArrayAsync().Result;
            if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
        }
        catch (Exception e) {
            error = e.GetBaseException().Message;
        }
    }

    public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s);

    // The texture takes the size from the PNG's header.
    public void LoadImageIntoTexture(Texture2D texture)
    {
        if (bytes.Length < 24 || bytes[1] != 'P' || bytes[2] != 'N' || bytes[3] != 'G') return;
        texture.width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
        texture.height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
    }
}
