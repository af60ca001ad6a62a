/*
 * Runs a three-step sewing level: the player drags a needle choice, then a thread choice, and
 * finally drops onto the machine to stitch the garment. The private levelMode moves from 0 to 1 to
 * 3, then 4 as stitching starts. EndDrag branches on it; BeginDrag records the item and its start,
 * onDrag follows the pointer, and EndDrag applies the choice. Shared commonVar values pick the
 * cloth colours and which garment (DressMode) is sewn. After a timed animation, stopCloth swaps in
 * the finished garment and levelEnd shows the right next button.
 */
using UnityEngine;
using UnityEngine.UI;

public class StitchLevel : MonoBehaviour
{
	public GameObject needle, thread, panel;
	public GameObject G1,G2,curObj;
	public GameObject myCamera,hand,machine;
	public GameObject mark3,mark4,mark5,mark6;
	public GameObject machineFull,pant,shirt,pant2,shirt2;

	public Sprite[] needleSp,threadSp;
	public GameObject[] nextBtn;
	public Color32[] threadColor;
	public ParticleSystem particle,flower1,flower2;

	private int curId,levelMode;
	private Vector3 pos;
	private SettingsManager settingMngr;
	private Color clothColor=Color.white,clothColor2=Color.white;
	private VideoAdsManager videoAdsMngr;
	void Start()
	{
		settingMngr=GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
		clothColor=commonVar.clothColor;
		clothColor2=commonVar.clothColor2;
		// Trousers take the second colour and shirts the first, so both the plain and finished
		// versions of each garment match.
		pant.SetColor(clothColor2);
		pant2.SetColor(clothColor2);
		shirt.SetColor(clothColor);
		shirt2.SetColor(clothColor);
		if(commonVar.DressMode==1)
		{
		}
		else if(commonVar.DressMode==2)
		{
			shirt.SetActive(true);
		}
		else if(commonVar.DressMode==3)
		{
			pant.SetActive(true);
		} 
	}
	/// <summary>
	/// Draggable items are named by 1-based number, so an object named "2" gives curId 1 and
	/// selects needleSp[1], threadSp[1] and threadColor[1]. From mode 3 on the parse is skipped, so
	/// curId keeps the thread choice.
	/// </summary>
	public void BeginDrag(GameObject obj)
	{
		if(levelMode<3)
		{
			curId=int.Parse(obj.name);
			curId-=1;
		}
		// The start position is stored so EndDrag can snap the item back after a choice.
		pos=obj.transform.position;
		curObj=obj;
		hand.SetActive(false);
	}
	public void onDrag()
	{
		curObj.transform.position=getTouchPosition();
	}
	/// <summary>
	/// Each branch is one step: mode 0 applies the needle and opens the thread group G2, and mode 1
	/// applies the thread and opens sewing. Mode 3 starts the stitching.
	/// </summary>
	public void EndDrag()
	{
		if(levelMode==0)
		{
			particle.Emit(30);
			settingMngr.RevealSnd();
			needle.GetComponent<Image>().sprite=needleSp[curId];
			needle.SetActive(true);
			levelMode=1;
			G1.SetActive(false);
			G2.SetActive(true);
			curObj.transform.position=pos;
		}
		else if(levelMode==1)
		{
			particle.Emit(30);
			settingMngr.RevealSnd();
			thread.GetComponent<Image>().sprite=threadSp[curId];
			thread.SetActive(true);
			panel.SetActive(false);
			// All four stitch marks take the chosen thread colour, using the same curId index as
			// the thread sprite.
			mark3.GetComponent<Image>().color=threadColor[curId];
			mark4.GetComponent<Image>().color=threadColor[curId];
			mark5.GetComponent<Image>().color=threadColor[curId];
			mark6.GetComponent<Image>().color=threadColor[curId];
			levelMode=3;
			hand.SetActive(true);
			curObj.transform.position=pos;
			if(commonVar.DressMode==1)
			{
			}
			else if(commonVar.DressMode==2)
			{
				EnableObj(shirt,true);
			}
			else if(commonVar.DressMode==3)
			{
				EnableObj(pant,true);
			}
		}
		else if(levelMode==3)
		{
			if(commonVar.DressMode==1)
			{
				settingMngr.PlayParticleSnd(10);
				// Each garment waits a different time before stopCloth runs: 8.1 s for mode 1, 5 s
				// for the shirt and 5.3 s for the trousers.
				Invoke("stopCloth",8.1f);
			}
			else if(commonVar.DressMode==2)
			{
				shirt.GetComponent<Animator>().enabled=true;
				mark3.GetComponent<Animator>().enabled=true;
				Invoke("stopCloth",5);
				settingMngr.PlayParticleSnd(10);
			}
			else if(commonVar.DressMode==3)
			{
				pant.GetComponent<Animator>().enabled=true;
				mark4.GetComponent<Animator>().enabled=true;
				Invoke("stopCloth",5.3f);
				settingMngr.PlayParticleSnd(10);
			}
			machine.GetComponent<Animator>().enabled=true;
			levelMode=4;
		}
	}
	void stopCloth()
	{
		machine.GetComponent<Animator>().enabled=false;
		settingMngr.StopSounds();
		machineFull.SetActive(false);
		if(commonVar.DressMode==1)
		{
		}
		else if(commonVar.DressMode==2)
		{
			shirt.SetActive(false);
			shirt2.SetActive(true);
		}
		else if(commonVar.DressMode==3)
		{
			pant.SetActive(false);
			pant2.SetActive(true);
		}
		levelEnd();// after done this level
	}
	/// <summary>
	/// commonVar.charNo below 2 offers the next character. Otherwise, after trousers (mode 3) only
	/// home is shown. Any other mode is switched to 3, so the next round sews trousers.
	/// </summary>
	void levelEnd()
	{
	flower1.Play();
	flower2.Play();
		if(commonVar.charNo<2)
		{
			//next char for stitch
			nextBtn[0].SetActive(true);
		}
		else if(commonVar.DressMode==3)
		{
			nextBtn[1].SetActive(true);//home
		}
		else
		{
			commonVar.DressMode=3;//second cloth
			nextBtn[2].SetActive(true); //next cloth
		}
	}
	Vector3 getTouchPosition()
	{
		
		// The depth of 100 is the distance from the camera at which the screen point is projected
		// into the world.
		return myCamera.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,100));
	}

	/// <summary>
	/// The CanvasGroup flags control whether the garment takes pointer input without changing its
	/// visibility.
	/// </summary>
	void EnableObj(GameObject g,bool a)
	{
		g.GetComponent<CanvasGroup>().interactable=a;
		g.GetComponent<CanvasGroup>().blocksRaycasts=a;
	}
	void GetAudioManager()
	{
		GameObject ob= GameObject.FindGameObjectWithTag ("Player");
			if(ob!=null){
				}
	}
}
