/*
 * Runs a drag-to-clean tool in a Unity scene. Pointer drag handlers move the tool or a finger
 * object, measure its distance to each dust object and then fade those objects, fill them in, hide
 * them or switch on their physics. The shared progress value scaleVal drives the bar's x scale.
 * ProgressEndCheck watches scaleVal, and once it reaches 0.98 it resets the state and goes through
 * LevelEnd to DoInvoke, which either starts the shampoo stage (cleanId 1) or raises OnComplete.
 * StartCleanTool must run before any drag, because it looks up the SettingsManager that every
 * sound call uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CleanToolControl : MonoBehaviour
{
    public GameObject nextBtn;
    public GameObject moreBtn;
    public GameObject doneBtn;
    public GameObject hAd;
    public GameObject arrow;
    public GameObject hand;
    public GameObject loader;
    public GameObject bar;
    public GameObject toolHit;
    public GameObject animator;

    public GameObject cat;
    public GameObject shamppastParent;
    public GameObject bloodParent;
    public GameObject animShamp; 
    public GameObject runObj;

    public GameObject myPopup;
    public GameObject myPart;
    public GameObject animObj;

    public int soundIndex;
    public int cleanId = 0;
    public int particleEmitRate;

    int curStep;
    int showerMode;

    /// <summary>
    /// Distance below which the hit object counts as touching a dust object or the shampoo target.
    /// </summary>
    public float hitValue;
    /// <summary>
    /// Alpha change applied per drag call in the fade modes, and the amount added to a dust
    /// object's hit timer per call in rigidbody mode.
    /// </summary>
    public float fadeValue;
    public bool defaultStart;
    public bool isParticleOnType;
    /// <summary>
    /// When true, dragging raises dust alpha toward 1 instead of lowering it to 0, and the bar
    /// fills without being inverted.
    /// </summary>
    public bool isPlusMode;
    public bool isLastHide;
    public bool isRigBodyMode;
    public bool istt;
    /// <summary>
    /// When true, the loader stays hidden, and finishing leaves dragging enabled and isCleanStart
    /// set, so the tool stays usable.
    /// </summary>
    public bool isAdditionlClean;
    public ParticleSystem rewP;
    public ParticleSystem cleanParticle;
    public Sprite dragSpr;
    public GameObject[] dust;
    public GameObject[] dust1;
    public GameObject[] extraObjs;
    public UnityEvent OnComplete;
    int dustRigCount;
    float dist;
    /// <summary>
    /// Progress from 0 to about 1, shared by every mode: it sets the bar's x scale and is compared
    /// with 0.98 in ProgressEndCheck.
    /// </summary>
    float scaleVal;
    public bool isCleanStart;
    /// <summary>
    /// Hit time a dust object must build up, in fadeValue steps, before its Rigidbody2D is switched
    /// on.
    /// </summary>
    float rigBodyHitTime=1;
    /// <summary>
    /// Position saved when a drag begins, so that the end-drag handlers can put the dragged object
    /// back.
    /// </summary>
    Vector3 Pos;
    Sprite mySpr;
    GameObject curObj;
    GameObject curHitObj;
    GameObject endObj;
    float[] dustHitTimes;
    Rigidbody2D[] dustRigs;
    GameObject[] shampPastes;
    GameObject[] bloods;
    SettingsManager settingMngr;

	/// <summary>
	/// The per-dust timers and Rigidbody2D references exist only in rigidbody mode, and only the
	/// rigidbody branch of onDrag reads them. Every dust entry is expected to carry a Rigidbody2D.
	/// </summary>
	void Start ()
    {
        if (isRigBodyMode) { 
            dustHitTimes = new float[dust.Length];
            dustRigs = new Rigidbody2D[dust.Length];
            for (int i=0; i < dustRigs.Length; i++)
            {
                dustRigs[i] = dust[i].GetComponent<Rigidbody2D>();
            }
        }
        if (defaultStart)
        {
            StartCleanTool();
        }
    }

    public void StartCleanTool()
    {
        // Finds the settings panel by object name, so a scene without an object called
        // SettingPanel fails here.
        settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        // With a popup assigned, only the popup is shown and ShowTool is not called from here.
        if (myPopup != null)
            myPopup.SetActive(true);
        else
            ShowTool();
    }

    void ShowTool()
    {
        gameObject.SetActive(true);
        gameObject.popUp(0, 1, 1);
        gameObject.VisibleObj(true);
        isCleanStart = true;
        // Picks the object the guide hand points at. This is the first dust object, or, when there
        // is no dust, the first child of the shampoo parent.
        if (dust.Length>0)
        {
            endObj = dust[0];
        }
        else if (shamppastParent!=null) { 
           
            // Both arrays are sized to the parent's child count before being filled, and DoInvoke
            // and the finger handlers rely on them being filled here.
            shampPastes = new GameObject[shamppastParent.transform.childCount];
            shampPastes.getObjectsFromGroup(shamppastParent);
            endObj = shampPastes[0];
        }
        if (bloodParent != null) { 
            bloods = new GameObject[bloodParent.transform.childCount];
            bloods.getObjectsFromGroup(bloodParent);
        }

        // istt suppresses the guide hand animation.
        if (endObj != null && !istt)
        {
            hand.arrowhandAnim(gameObject, endObj);
        }
    }

	void Update ()
    {

    }

    public void BeginDrag()
    {
        if (isCleanStart) { 
            hand.HideHand();
            curObj = gameObject;
            // Remembered so that EndDrag can snap the tool back after release.
            Pos = curObj.transform.position;

            if(!isAdditionlClean)
                loader.SetActive(true);

            setSounds();
            if (cleanId==0)
                curObj.SetRotation(0, 0, 0);
            if (cleanParticle != null)
                cleanParticle.gameObject.SetActive(true);
            if (dragSpr!=null)
            {
                // The normal sprite is kept so that EndDrag can restore it after the drag sprite
                // is shown.
                mySpr=curObj.GetSprite();
                curObj.SetSprite(dragSpr);
            }
                
            if (animator != null)
                animator.EnableAnimation(true);
            // An optional toolHit child acts as the contact point for every distance test in
            // onDrag; otherwise the tool itself is used.
            if (toolHit != null)
                curHitObj = toolHit;
            else
                curHitObj = curObj;
        }
    }

    public void BeginDragShamp(GameObject obj)
    {
        if (isCleanStart) {
            hand.HideHand();
            curObj = obj;
            Pos = curObj.transform.position;
        }
    }

    public void BeginDragfinger()
    {
        setSounds();
        runObj.SetActive(false);
        loader.SetActive(true);
        arrow.SetActive(false); ;
    }

    /// <summary>
    /// Staggered removal of a released dust object: after 0.5 s its index-matched dust1 counterpart
    /// appears, if dust1 has entries, and 1 s later the dust object is hidden.
    /// </summary>
    IEnumerator DestroyRigObj(int n)
    {
        yield return new WaitForSeconds(0.5f);
        if (dust1.Length>0)
            dust1[n].SetActive(true);
        yield return new WaitForSeconds(1);
        dust[n].SetActive(false);
    }

    public void onDrag()
    {
        if (isCleanStart)
        {
            curObj.getMousePosition();
            // With extraObjs present, at least two entries are expected. Entry 1 is shown while
            // the hit point is within 4 units of entry 0, and entry 0 is shown otherwise, with
            // animObj paused in the first case.
            if (extraObjs.Length > 0)
            {
                dist = curHitObj.getDistance(extraObjs[0]);
                if (dist < 4)
                {
                    if (!extraObjs[1].activeSelf)
                    {
                        extraObjs.Active(false);
                        extraObjs[1].SetActive(true);

                        if (animObj != null)
                            animObj.EnableAnimation(false);
                    }
                }
                else
                {
                    extraObjs.Active(false);
                    extraObjs[0].SetActive(true);

                    if (animObj != null)
                        animObj.EnableAnimation(true);
                }
            }


            // Rigidbody mode: each not-yet-simulated dust in range adds fadeValue to its timer per
            // call. For example, with fadeValue 0.1 it takes about ten calls before the timer
            // reaches rigBodyHitTime 1 and the body is released.
            if (isRigBodyMode)
            {
                for (int i = 0; i < dust.Length; i++)
                {

                    if (!dustRigs[i].simulated)
                    {
                        dist = curHitObj.getDistance(dust[i]);
                        if (dist < hitValue)
                        {
                            if (dustHitTimes[i] < rigBodyHitTime)
                            {
                                dustHitTimes[i] += fadeValue;
                            }
                            else
                            {
                                dustRigs[i].simulated = true;
                                dustRigCount++;
                                // Progress is the fraction of released bodies; with 4 dust objects
                                // and 3 released, the bar is 0.75 and the end check needs all 4.
                                scaleVal = (float)dustRigCount / dust.Length;
                                bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                                

                                StartCoroutine(DestroyRigObj(i));
                                ProgressEndCheck();

                            }
                        }

                    }

                }
            }
            else if (!isPlusMode)
            {
                for (int i = 0; i < dust.Length; i++)
                {

                    // Fade mode only looks at dust that is still visible. The end check runs for
                    // each such object even when it is out of range, and it fires only if scaleVal
                    // has already reached the threshold.
                    if (dust[i].getAlpha() > 0)
                    {
                        dist = curHitObj.getDistance(dust[i]);
                        if (dist < hitValue)
                        {
                            if (cleanParticle != null && !isParticleOnType)
                                cleanParticle.Emit(particleEmitRate);

                            dust[i].setAlpha(dust[i].getAlpha() - fadeValue);
                            // Progress is one minus the array-wide getAlpha result divided by the
                            // count. For example, if that result is 3 for 4 objects, scaleVal
                            // becomes 1 − 0.75 = 0.25.
                            scaleVal = dust.getAlpha() / dust.Length;
                            scaleVal = 1 - scaleVal;
                            bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                            if (myPart != null)
                                myPart.setAlpha(scaleVal);
                            
                        }
                        ProgressEndCheck();
                    }

                }
            }
            else
            {
                // With a cat assigned, plus mode does nothing unless its CatBehaviour reports
                // isBathing.
                if (cat != null)
                {
                    if (!cat.GetComponent<CatBehaviour>().isBathing)
                        return;
                }
                for (int i = 0; i < dust.Length; i++)
                {
                    if (dust[i].getAlpha() < 1)
                    {
                        dist = curHitObj.getDistance(dust[i]);
                        if (dist < hitValue)
                        {
                            if (cleanParticle != null && !isParticleOnType)
                                cleanParticle.Emit(particleEmitRate);
                            dust[i].setAlpha(dust[i].getAlpha() + fadeValue);
                            // dust1 is index-matched to dust and fades as the matching dust object
                            // fills in, so it needs at least as many entries.
                            if (dust1.Length>0)
                                dust1[i].setAlpha(dust1[i].getAlpha() - fadeValue);
                            // Not inverted here: the bar grows as the dust alpha rises toward 1.
                            scaleVal = dust.getAlpha() / dust.Length;
                            bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                            if (myPart != null)
                                myPart.setAlpha(scaleVal);
                        }
                        ProgressEndCheck();
                    }
                }
            }
        }  
    }

    /// <summary>
    /// Finger scrubbing over shampoo paste uses a fixed reach of 1 unit. Each paste fades along
    /// with the blood object at the same index, so bloods must be at least as long as shampPastes.
    /// </summary>
    public void onDragFinger()
    {
        runObj.getMousePosition();
        for (int i = 0; i < shampPastes.Length; i++)
        {
            
                if (shampPastes[i].getAlpha() > 0)
                {
                    dist = runObj.getDistance(shampPastes[i]);
                    if (dist < 1)
                    {
                        shampPastes[i].setAlpha(shampPastes[i].getAlpha() - fadeValue);
                        bloods[i].setAlpha(bloods[i].getAlpha() - fadeValue);
                        scaleVal = shampPastes.getAlpha() / shampPastes.Length;
                        scaleVal = 1 - scaleVal;
                        bar.transform.localScale = new Vector3(scaleVal, 1, 1);

                    }
                    ProgressEndCheck();
                }
            
        }
    }

    public void onDragShamp()
    {
        curObj.getMousePosition();
    }

    public void EndDrag()
    {
        if (isCleanStart) { 
            if(cleanParticle!=null)
                cleanParticle.gameObject.SetActive(false);

            if (dragSpr != null)
                curObj.SetSprite(mySpr);

            if (animator != null)
                animator.EnableAnimation(false);

            settingMngr.StopSounds();

            curObj.transform.position = Pos;
            curObj.SetRotation(0, 0, 0);
            if (extraObjs.Length > 0)
            {
                extraObjs.Active(false);
                extraObjs[0].SetActive(true);
                if (animObj != null)
                    animObj.EnableAnimation(true);

            }
        }  
    }

    /// <summary>
    /// Dropping the shampoo within hitValue of the paste parent hides it, stops its drag and starts
    /// the spreading animation; any other drop sends it back to Pos.
    /// </summary>
    public void EndDragShamp()
    {
        dist = curObj.getDistance(shamppastParent);
        if (dist < hitValue)
        {
            curObj.EnableDrag(false);
            curObj.VisibleObj(false);
            settingMngr.DropSnd();
            StartCoroutine(AnimShamp());
        }
        else
        {
            curObj.SetPosition(Pos);
        }

        settingMngr.StopSounds();
        // On both paths the dragged object ends at the start position, even after a successful
        // drop.
        curObj.transform.position = Pos;
    }

    public void EndDragFinger()
    {
        settingMngr.StopSounds();
    }

    /// <summary>
    /// Only acts when cleanId is 5. Each active dust object in range on release is hidden, the
    /// reward particle plays at its spot, and the bar grows by 1/length. With 5 objects, each hit
    /// adds 0.2, and the fifth hit brings scaleVal to about 1, which passes the 0.98 check.
    /// </summary>
    public void EndDragZoom()
    {
        if (cleanId == 5)
        {
            for(int i=0;i<dust.Length;i++)
            {
                dist = curObj.getDistance(dust[i]);
                if (dist < hitValue && dust[i].activeSelf)
                {
                    dust[i].SetActive(false);
                    rewP.gameObject.SetPosition(dust[i]);
                    rewP.Play();
                    settingMngr.RevealSnd();
                    scaleVal += (1 / (float)dust.Length);
                    bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                    loader.SetActive(true);
                }
                ProgressEndCheck();
            }
        }
       
    }

    /// <summary>
    /// Walks the shampoo pastes in order, scaling each active one to full size over 0.7 s, and
    /// moves animShamp on to the next paste only if that paste is active. After the walk it
    /// disables the tool and ends the level directly, without ProgressEndCheck.
    /// </summary>
    IEnumerator AnimShamp()
    {
        animShamp.SetActive(true);
        animShamp.SetPosition(shampPastes[0]);
        for (int i = 0; i < shampPastes.Length; i++)
        {
            if (shampPastes[i].activeSelf)
            {
                shampPastes[i].scaleTo(1, 1, 1, 0.7f);
                yield return new WaitForSeconds(0.7f);
                if ((i + 1) != shampPastes.Length)
                {
                    if(shampPastes[i+1].activeSelf)
                    {
                        animShamp.moveTo(animShamp,shampPastes[i + 1], 0.7f);
                        yield return new WaitForSeconds(0.7f);
                    }

                }         
            }
        }
        isCleanStart = false;
        curObj.VisibleObj(true);
        curObj.EnableDrag(false);
        animShamp.SetActive(false);
        LevelEnd();
    }
    void setSounds()
    {
        settingMngr.PlayParticleSnd(soundIndex);
    }

    void ProgressEndCheck()
    {
        // 0.98 instead of 1 lets accumulated float steps, such as repeated fadeValue subtractions,
        // still count as finished.
        if (scaleVal >= 0.98f)
        {
            // Restores the tool's sprite, position and particles as if the user had released it.
            EndDrag();

			if (cleanId == 0) {
				showerMode++;
			}
            curStep++;
            scaleVal = 0;
            if (!isPlusMode)
            {
                // In fade mode any remaining dust is cleared completely once the threshold is met.
                dust.setAlpha(0);
            }
            loader.SetActive(false);
            bar.transform.localScale = new Vector3(0.01f, 1, 1);
            if (!isAdditionlClean)
            {
                curObj.EnableDrag(false);
                isCleanStart = false;
            }
            LevelEnd();
        }
    }

    void LevelEnd()
    {
        
        DoInvoke();

    }

    void DoInvoke()
    {

        // cleanId 1 chains into a second stage instead of completing. It switches to 2, points the
        // arrow at the first paste and enables dragging of the paste parent, so shampPastes must
        // already have been filled by ShowTool.
        if (cleanId == 1)
        {
            cleanId = 2;
            arrow.SetPositionAndVisible(shampPastes[0], true);
            shamppastParent.EnableDrag(true);
        }
        else
        {
            OnComplete.Invoke();
        }
        if (!isAdditionlClean)
        {
            gameObject.EnableDrag(false);

        }
        
        if (isLastHide)
        {
            // In rigidbody mode the tool turns invisible at once and is deactivated 1 s later;
            // deactivating the object also stops any coroutines still running on it.
            if (isRigBodyMode)
            {
                gameObject.setAlpha(0);
                Invoke("HideMe", 1);
            }
            else
            {
                HideMe();
            }
        }
    }

    void HideMe()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the level-end buttons and plays the finish sound; hAd is optional.
    /// </summary>
    public void LevelFinished1()
    {
        nextBtn.SetActive(true);
        settingMngr.LevelFinishSnd();

        if (hAd != null)
        {
            hAd.SetActive(true);
        }
        moreBtn.SetActive(true);
    }
}
