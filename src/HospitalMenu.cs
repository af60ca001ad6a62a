/*
 * Drives the hospital menu: a panel slides between two points with a spring ease, a random popup
 * picture unlocks dragging on the matching button, and scenes load by index into sceneNames.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HospitalMenu : MonoBehaviour
{
    public GameObject popup;
    public GameObject panel, popupImg,hAd,photo;
    public GameObject[] btns;
    public GameObject[] panelPos;
    public string[] sceneNames;
    public Sprite[] popupSprs;
    int rand,count;

    SettingsManager settingsMngr;

    // Use this for initialization
    void Start ()
    {
        hAd = GameObject.Find("housead300x250");
        if (hAd != null)
        {
            hAd.HAdHideAndSetDefaultPos();
        }

        // All buttons start locked, and ChoosePopup unlocks one.
        if (btns.Length > 0)
            btns.EnableDrag(false);
        if (popup != null)
            popup.SetActive(false);
        if (panel != null)
           StartPanelAnim();        
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    public void PhotoClick()
    {
        photo.SetSprite(popupSprs[count]);
        // count cycles through popupSprs: with three sprites, clicks show 0, 1, 2, 0.
        count++;
        if (count >= popupSprs.Length)
            count = 0;
    }

    void StartPanelAnim()
    {
        panel.moveToEffect(panelPos[0], panelPos[1], iTween.EaseType.spring, 1.2f);
    }

    public void ChoosePopup()
    {
        rand = Random.Range(0, popupSprs.Length);

        popupImg.SetSprite(popupSprs[rand]);

        // One random index picks both the sprite and the button, so btns must line up with
        // popupSprs and be at least as long.
        btns[rand].EnableDrag(true);

        popup.popUp(0, 1, 0.5f);
    }

    public void LoadScene(int n)
    {
        SceneManager.LoadScene(sceneNames[n]);
    }
}
