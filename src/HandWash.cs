/*
 * On start, hides the object named "housead300x250" when it exists, resets its position, and
 * caches the SettingsManager.
 */
using UnityEngine;

public class HandWash : MonoBehaviour
{
    public GameObject nextBtn;
    public GameObject moreBtn;
    public GameObject doneBtn;

    public GameObject hAd;

    private SettingsManager settingsMngr;

    void Start()
    {
        hAd = GameObject.Find("housead300x250");
        if(hAd!=null)
        {
            hAd.HAdHideAndSetDefaultPos();
        }

        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
    }

    void Update()
    {
    }
}
