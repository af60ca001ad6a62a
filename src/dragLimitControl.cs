/*
 * Drags a cleaning tool inside a rectangle set by leftL, rightL, downL and upL. While the cat is
 * bathing, each drag step fades by fadeValue any dust within cleanHitValue of the hit object and
 * sets the loader bar's width from the dust's alpha. At 0.98 or more the loader is hidden.
 * EndDragObj hides the particle, stops sounds and can return the tool to its start. FlushClick
 * plays a flush animation and ignores further clicks for 2.75 seconds.
 */
using UnityEngine;

public class dragLimitControl : MonoBehaviour
{
    public GameObject hand;
    public GameObject loader;
    public GameObject bar;
    public GameObject toolHit;
    /// <summary>
    /// Only dust with alpha above zero is checked or faded.
    /// </summary>
    public GameObject[] dust;
    public GameObject flush;
    public bool isResetPosition;

    public int soundIndex;
    public ParticleSystem cleanParticle;

    /// <summary>
    /// World-space limits; the drag checks assume rightL is greater than leftL and upL is greater
    /// than downL.
    /// </summary>
    public float rightL;
    public float leftL;
    public float upL;
    public float downL;

    public float cleanHitValue;
    public float fadeValue;

    int curId;
    int count;
    float dist;
    float posY;
    float scaleVal;
    bool isFlushing;

    string curName;

    Vector3 startPos;
    Sprite curSpr;
    GameObject curObj;
    GameObject curHitObj;

    private SettingsManager settingsMngr;

    // Use this for initialization
    void Start()
    {
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Distance to dust is measured from toolHit when it is assigned, and otherwise from the
    /// dragged object itself.
    /// </summary>
    public void BeginDragObj(GameObject obj)
    {
        hand.HideHand();
        curObj = obj;
        startPos = obj.transform.position;

        // curId changes only when NameCheck passes; otherwise it keeps its previous value.
        if (ExtensionMethods.NameCheck(curObj))
        {
            curId = int.Parse(obj.name);
        }

        if (cleanParticle != null)
        {
            cleanParticle.gameObject.SetActive(true);
        }
        if (toolHit != null)
        {
            curHitObj = toolHit;
        }
        else
        {
            curHitObj = curObj;
        }

        // The object named "L3" plays particle sound 11 as soon as its drag starts.
        if (obj.name == "L3")
        {
            SettingsManager.Instance.PlayParticleSnd(11);
        }
    }

    public void DragObj()
    {
        // The tool follows the pointer only while it is already strictly inside the limits.
        // Afterwards, any coordinate at or past a limit is pulled 0.1 back inside: with rightL 5,
        // an x of 5.3 becomes 4.9. This keeps the next step passing these checks.
        if (curObj.transform.position.x > leftL)
        {
            if (curObj.transform.position.x < rightL)
            {
                if (curObj.transform.position.y > downL)
                {
                    if (curObj.transform.position.y < upL)
                    {
                        curObj.getMousePosition();

                        if (curObj.transform.position.x >= rightL)
                        {
                            curObj.transform.position = new Vector3(rightL - 0.1f, curObj.transform.position.y, curObj.transform.position.z);
                        }
                        if (curObj.transform.position.x <= leftL)
                        {
                            curObj.transform.position = new Vector3(leftL + 0.1f, curObj.transform.position.y, curObj.transform.position.z);
                        }
                        if (curObj.transform.position.y >= upL)
                        {
                            curObj.transform.position = new Vector3(curObj.transform.position.x, upL - 0.1f, curObj.transform.position.z);
                        }
                        if (curObj.transform.position.y <= downL)
                        {
                            curObj.transform.position = new Vector3(curObj.transform.position.x, downL + 0.1f, curObj.transform.position.z);
                        }

                        if (CatBehaviour.Instance.isBathing)
                        {
                            for (int i = 0; i < dust.Length; i++)
                            {
                                if (dust[i].getAlpha() > 0)
                                {
                                    dist = curHitObj.getDistance(dust[i]);
                                    if (dist < cleanHitValue)
                                    {
                                        // With alpha 1 and fadeValue 0.05, a dust item clears
                                        // after 20 in-range steps.
                                        dust[i].setAlpha(dust[i].getAlpha() - fadeValue);
                                        // The bar's x scale is 1 minus dust.getAlpha() divided by
                                        // dust.Length, so the bar grows as that value falls.
                                        scaleVal = dust.getAlpha() / dust.Length;
                                        scaleVal = 1 - scaleVal;
                                        bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                                    }
                                    // This runs for every visible dust item, even one out of
                                    // range, using the most recent scaleVal.
                                    ProgressEndCheck();
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    void ProgressEndCheck()
    {
        // At 0.98 or more, the loader is hidden and the bar shrinks back to 0.01 width.
        if (scaleVal >= 0.98f)
        {
            loader.SetActive(false);
            bar.transform.localScale = new Vector3(0.01f, 1, 1);
            print("Clean end");
        }
    }

    public void EndDragObj()
    {
        if (cleanParticle != null)
        {
            cleanParticle.gameObject.SetActive(false);
        }
        settingsMngr.StopSounds();
        // The tool snaps back to where its drag began only when isResetPosition is set.
        if (isResetPosition)
        {
            curObj.transform.position = startPos;
        }
    }

    /// <summary>
    /// Plays the sound numbered soundIndex; nothing in this class calls this method.
    /// </summary>
    void setSounds()
    {
        settingsMngr.PlayParticleSnd(soundIndex);
    }
    /// <summary>
    /// isFlushing blocks repeat clicks: "Anim" plays, "AnimR" follows 0.75 s later, and the lock
    /// clears 2 s after that.
    /// </summary>
    public void FlushClick()
    {
        if (!isFlushing)
        {
            settingsMngr.PlayAtOnce(5);
            isFlushing = true;
            flush.Play("Anim", true);
            Invoke("AnimFlushReverse", 0.75f);
        }
    }

    void AnimFlushReverse()
    {
        flush.Play("AnimR", true);
        Invoke("StopFlush", 2f);
    }
    void StopFlush()
    {
        isFlushing = false;
    }
}
