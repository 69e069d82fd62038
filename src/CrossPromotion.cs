/*
 * Fills a panel of three promotion slots from an XML feed. Start caches each slot's title,
 * screenshot, description and download button from the CrossThumb1 to CrossThumb3 objects, then
 * LoadXML requests the feed. WaitForRequest writes each advertisement into the slot with the
 * matching id and keeps its click URL in clicksURLS. It also starts the screenshot downloads and
 * sets dataLoaded. Only after that does ButtonsCallback accept slot presses. A slot press sends a
 * click stat and then opens that slot's stored URL.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Xml;

public class CrossPromotion : MonoBehaviour {

    Image screenshot1;
    Image screenshot2;
    Image screenshot3;

    Text title1;
    Text title2;
    Text title3;

    Text description1;
    Text description2;
    Text description3;

    GameObject download1;
    GameObject download2;
    GameObject download3;

    Text loading;
    bool dataLoaded;

    /// <summary>
    /// Package id sent as the p parameter of both the feed request and the click request, and
    /// logged on start.
    /// </summary>
    public string PACKAGE_ID = "com.jaltelin.mhr";
    /// <summary>
    /// Base for both server scripts; the script name is appended directly, so this must end with a
    /// slash.
    /// </summary>
    public string SERVER_URL = "http://ads.crosspromo.example/";

    /// <summary>
    /// Maps slot ids "1" to "3" to the click URL from the feed; WaitForRequest fills it and the
    /// click path reads it.
    /// </summary>
    Hashtable clicksURLS = new Hashtable();

    // Use this for initialization
    void Start () {
        loading = GameObject.Find("Loading").GetComponent<Text>();

        GameObject thumb1 = GameObject.Find("CrossThumb1");
        GameObject thumb2 = GameObject.Find("CrossThumb2");
        GameObject thumb3 = GameObject.Find("CrossThumb3");

        // Direct children of each thumb are matched by name; the download button gets its store
        // sprite from Resources and stays hidden until the feed fills that slot.
        foreach (Transform child in thumb1.transform) {
            string childName = child.gameObject.name;
            if (childName == "Title") {
                title1 = child.gameObject.GetComponent<Text>();
            }
            if (childName == "Screenshot") {
                screenshot1 = child.gameObject.GetComponent<Image>();
            }
            if (childName == "Description") {
                description1 = child.gameObject.GetComponent<Text>();
            }
            if (childName == "Download") {
                download1 = child.gameObject;
                download1.GetComponent<Image>().sprite = Resources.Load<Sprite>("CrossPromotion/GooglePlay");
                download1.SetActive(false);
            }
        }

        foreach (Transform child in thumb2.transform) {
            string childName = child.gameObject.name;
            if (childName == "Title") {
                title2 = child.gameObject.GetComponent<Text>();
            }
            if (childName == "Screenshot") {
                screenshot2 = child.gameObject.GetComponent<Image>();
            }
            if (childName == "Description") {
                description2 = child.gameObject.GetComponent<Text>();
            }
            if (childName == "Download") {
                download2 = child.gameObject;
                download2.GetComponent<Image>().sprite = Resources.Load<Sprite>("CrossPromotion/GooglePlay");
                download2.SetActive(false);
            }
        }

        foreach (Transform child in thumb3.transform) {
            string childName = child.gameObject.name;
            if (childName == "Title") {
                title3 = child.gameObject.GetComponent<Text>();
            }
            if (childName == "Screenshot") {
                screenshot3 = child.gameObject.GetComponent<Image>();
            }
            if (childName == "Description") {
                description3 = child.gameObject.GetComponent<Text>();
            }
            if (childName == "Download") {
                download3 = child.gameObject;
                download3.GetComponent<Image>().sprite = Resources.Load<Sprite>("CrossPromotion/GooglePlay");
                download3.SetActive(false);
            }
        }

        // The feed is requested only after all three slots are cached, because the response writes
        // straight into them.
        LoadXML();

        Debug.Log("CrossPromotion Bundle ID: " + PACKAGE_ID);
    }

    // Update is called once per frame
    void Update () {
    }

    /// <summary>
    /// Receives the pressed button's name: "Close" removes the whole panel, and any other name is
    /// used as a slot id key into clicksURLS.
    /// </summary>
    public void ButtonsCallback(string name) {
        if (name == "Close") {
            Destroy(gameObject);
            return;
        }

        // Slot presses are ignored until the feed has been parsed, so that a click URL exists to
        // open.
        if (!dataLoaded) {
            return;
        }

        SendStatAndOpen(name);
    }

    void LoadXML() {
        string os = "android";
        // The query carries the platform, PACKAGE_ID and the device's unique identifier.
        string url = SERVER_URL + "request.php?os=" + os + "&p=" + PACKAGE_ID + "&u=" + SystemInfo.deviceUniqueIdentifier;
        WWW request = new WWW(url);
        StartCoroutine(WaitForRequest(request));
    }

    IEnumerator WaitForRequest(WWW www) {
        // Suspends until the download ends; on error the loading label shows a message, the slots
        // stay empty and dataLoaded stays false.
        yield return www;

        if (www.error != null) {
            loading.text = "Internet connection error...";
            Debug.Log("WWW Error: " + www.error);
            yield break;
        }

        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external DTDs and entities in the response are not fetched.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(www.text);

        // Each advertisement element fills the slot whose id attribute is "1", "2" or "3"; other
        // ids are read but go nowhere, and a later element with the same id overwrites an earlier
        // one.
        foreach (XmlElement node in xmlDoc.SelectNodes("xml/data/advertisement")) {
            string title = node.SelectSingleNode("title").InnerText;
            string description = node.SelectSingleNode("description").InnerText;
            string click = node.SelectSingleNode("click").InnerText;
            string imageURL = node.SelectSingleNode("image").InnerText;

            if (node.GetAttribute("id") == "1") {
                title1.text = title;
                description1.text = description;
                clicksURLS["1"] = click;
                // An empty image URL leaves the screenshot unchanged; the download runs as its own
                // coroutine, so the text shows before the picture.
                if (imageURL.Length > 0) {
                    StartCoroutine(downloadImage(imageURL, screenshot1));
                }
                download1.SetActive(true);
            }

            if (node.GetAttribute("id") == "2") {
                title2.text = title;
                description2.text = description;
                clicksURLS["2"] = click;
                if (imageURL.Length > 0) {
                    StartCoroutine(downloadImage(imageURL, screenshot2));
                }
                download2.SetActive(true);
            }

            if (node.GetAttribute("id") == "3") {
                title3.text = title;
                description3.text = description;
                clicksURLS["3"] = click;
                if (imageURL.Length > 0) {
                    StartCoroutine(downloadImage(imageURL, screenshot3));
                }
                download3.SetActive(true);
            }
        }

        // The loading text is cleared and dataLoaded is set after all elements, even when none
        // matched a slot.
        loading.text = "";
        dataLoaded = true;
    }

    IEnumerator downloadImage(string url, Image screenshot) {
        // The 1x1 texture is only a holder; LoadImageIntoTexture resizes it to the downloaded
        // image.
        Texture2D texture = new Texture2D(1, 1);
        // Feed URLs arrive escaped and are unescaped before the request.
        WWW www = new WWW(WWW.UnEscapeURL(url));
        yield return www;

        if (www.error != null) {
            Debug.Log("WWW Error: " + www.error);
            yield break;
        }

        www.LoadImageIntoTexture(texture);
        // The sprite spans the whole texture with a centred pivot; a white color shows it without
        // tint.
        Sprite image = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        screenshot.sprite = image;
        screenshot.color = Color.white;
    }

    void SendStatAndOpen(string id) {
        string os = "android";
        // The click stat carries the platform, package and device but not the slot id.
        string url = SERVER_URL + "clicks.php?os=" + os + "&p=" + PACKAGE_ID + "&u=" + SystemInfo.deviceUniqueIdentifier;
        WWW request = new WWW(url);
        StartCoroutine(WaitForClickRequest(request, id));
    }

    IEnumerator WaitForClickRequest(WWW www, string id) {
        yield return www;

        // A failed stat request is only logged; the store page opens either way.
        if (www.error != null) {
            Debug.Log("WWW Error: " + www.error);
        }

        // The stored click URL is unescaped, like the image URLs, before it is handed to the
        // system.
        string url = WWW.UnEscapeURL((string)clicksURLS[id]);
        Application.OpenURL(url);
    }
}
