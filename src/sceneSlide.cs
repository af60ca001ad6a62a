/*
 * Loads a scene behind a sliding snapshot. The current screen is copied into txture at the end of
 * the frame, the new scene starts loading asynchronously, and this object's Image is enabled and
 * animated left or right. Awake stores the static Instance and keeps the parent object alive
 * across loads, so SceneSwitch in later scenes can still reach it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class sceneSlide : MonoBehaviour
{
	public Texture2D txture;
	public GameObject slideImg;
	static bool isSlide = false;
	Camera myCam;
	public GameObject[] hideObjects;

    string curLevel;
    bool isLeft;

    public static sceneSlide Instance;

    public Text Txt;

    void Awake()
    {
        Instance = this;

        // The parent is kept so the slide image survives the load it covers.
        DontDestroyOnLoad(this.gameObject.transform.parent);
    }
    // Use this for initialization
    void Start () {
        myCam = GameObject.Find("Main Camera").GetComponent<Camera>();

        // Scale is measured against 1070 pixels: a 1280 width gives about 1.196 and an 800 width
        // gives 1.3375, so the factor is never below 1.
        float f = 0.0f;
        if (Screen.width > 1070)
        {
            f = ((float)Screen.width / 1070f);
        }
        else
        {
            f = (1070f / (float)Screen.width);
        }

        slideImg.transform.localScale = new Vector3(f, f, f);
        Txt.text = "Screen Width: " + Screen.width + " / " + f;
    }

    public void loadLevelRight(string s)
    {
        curLevel = s;
        // A "right" load sets isLeft, which plays "SlideLeft".
        isLeft = true;

        StartCoroutine(CaptureScreen());
    }
    public void loadLevelLeft(string s)
    {
        curLevel = s;
        isLeft = false;

        StartCoroutine(CaptureScreen());
    }

    IEnumerator CaptureScreen()
    {
        // ReadPixels needs the frame to be finished rendering.
        yield return new WaitForEndOfFrame();

        // Clears the whole texture to transparent so any area the screen copy doesn't cover stays
        // see-through.
        for (int y = 0; y < txture.height; ++y)  
        {
            for (int x = 0; x < txture.width; ++x)
            {
                txture.SetPixel(x, y, Color.clear);
            }
        }
        txture.Apply();

        // Centers the screen copy in a 1070x800 area: a 960x640 screen gets integer offsets 55 and
        // 80, and of a larger screen only the centre 1070x800 is read.
        txture.ReadPixels(new Rect(Mathf.Max(0, (Screen.width-1070)/2), Mathf.Max(0, (Screen.height-800)/2), Mathf.Min(Screen.width, 1070), Mathf.Min(Screen.height, 800)), Mathf.Max(0, (1070-Screen.width)/2), Mathf.Max(0, (800-Screen.height)/2));        
        txture.Apply();

        SceneManager.LoadSceneAsync(curLevel);

        if (isLeft)
        {
            this.gameObject.GetComponent<Image>().enabled = true;
            this.gameObject.Play("SlideLeft", true);
        }
        else
        {
            this.gameObject.GetComponent<Image>().enabled = true;
            this.gameObject.Play("SlideRight", true);
        }
    }

    void slideScene()
    {
        slideImg.transform.parent.gameObject.SetActive(true);

        isSlide = false;
    }
}
