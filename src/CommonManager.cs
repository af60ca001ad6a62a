/*
 * Holds game-wide static state and helper routines: sprite tables, coin values, current level and
 * menu ids, plus helpers that spawn and size UI images, split a coin total into money pieces, and
 * save coins and level progress in PlayerPrefs. GenerateMoney calls CreateGameObject for each
 * piece, and CreateGameObject sizes the piece through SetSprite. The layout fields panel3, resize,
 * Btns and parentStartY must be assigned before checkHeight runs; checkHeight shrinks the buttons
 * until they fit and then calls setPosition. Level progress is stored per key as a string of '0'
 * and '1' characters; AddLevels adds entries and UpdateLevels marks one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CommonManager : MonoBehaviour {

	public static Sprite[] dress = new Sprite[15];
	public static Sprite[] dress1 = new Sprite[15];
	public static Sprite[] dress2 = new Sprite[15];
	public static Sprite[] dress3 = new Sprite[15];
	public static Sprite[] dress4 = new Sprite[15];
	public static Sprite[] dress5 = new Sprite[15];
	public static Sprite[] dress6 = new Sprite[15];
	public static Sprite[] dress7 = new Sprite[15];

	public static int[] levelCoin = new int[]{25, 30, 10, 50, 15, 100, 20, 20, 5, 5, 10};

	public static int curCharId=0;
	
	public static int curLevel = -1;
	public static int objCount = 0;
	public static int curCoinCounter = 0;
	public static int curMenu = 0;
    public static int playLevelId = 2;
	public static string[] levelsComplete;

    public static GameObject panel3;
    public static GameObject resize;
    public static GameObject[] Btns;
    /// <summary>
    /// Holds one rect per button as read by checkHeight, with four slots.
    /// </summary>
    public static Rect[] pos = new Rect[4];
    public static Sprite[] panel3props;
    public static float btnHeight;
    public static float btnSpace;
    public static float parentStartY;
    public static bool isClaimed;
    public static string catScreenPos = "Left";

    /// <summary>
    /// Fills the first maxN slots of ary with a random order of 0 to maxN-1 and returns the same
    /// array. It draws each value from a shrinking pool, so no value repeats; with maxN 3 a result
    /// could be 2,0,1. ary must hold at least maxN entries.
    /// </summary>
    public static int[] GenerateRandArray1(int[] ary, int maxN) {
		int num = 0;
		List<int> lst = new List<int>();
		for(int i=0;i<maxN;i++) {
			lst.Add(i);
		}
		for(int i=0;i<maxN;i++) {
			num = Random.Range(0, lst.Count);
			ary[i] = lst[num];
			lst.RemoveAt(num);
		}
		return ary;
	}

    /// <summary>
    /// Sprite bounds are in world units, so ratio converts them to UI size: a 1.28 by 0.64 sprite
    /// at ratio 100 becomes 128 by 64. The object needs both an Image and a RectTransform.
    /// </summary>
    public static GameObject SetSprite(GameObject obj, Sprite spr, float ratio = 100)
    {
        float w = 0, h = 0;
        obj.GetComponent<Image>().sprite = spr;
        w = spr.bounds.size.x * ratio;
        h = spr.bounds.size.y * ratio;
        obj.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
        return obj;
    }

    /// <summary>
    /// Also tags the copy's ObjManager with item and group ids and names it after the item id, so
    /// the template must carry an ObjManager.
    /// </summary>
    public static GameObject CreateGameObject(GameObject obj, Sprite spr, Vector3 pos, Transform parentObj, int itemID = 0, float ratio= 100, int groupID = 0)
    {
        GameObject tempObj = Instantiate(obj, pos, Quaternion.identity);
        tempObj.transform.SetParent(parentObj);
        // Scale is set after parenting because SetParent keeps world scale by default and would
        // otherwise change the local scale.
        tempObj.transform.localScale = obj.GetScale();
        ObjManager mng = tempObj.GetComponent<ObjManager>();
        mng.myID = itemID;
        mng.myGroup= groupID;
        tempObj.name = itemID.ToString();

        // Activating here lets the template itself stay inactive.
        tempObj.SetActive(true);
        return SetSprite(tempObj, spr, ratio);
    }

    public static GameObject CreateGameObject(GameObject obj, Sprite spr, Vector3 pos, Transform parentObj, float ratio = 100)
    {
        GameObject tempObj = Instantiate(obj, pos, Quaternion.identity);
        tempObj.transform.SetParent(parentObj);
        tempObj.transform.localScale = obj.GetScale();

        tempObj.SetActive(true);
        return SetSprite(tempObj, spr, ratio);
    }

    public static GameObject CreateGameObject(GameObject obj, Vector3 pos, Transform parentObj, float ratio = 100)
    {
        GameObject tempObj = Instantiate(obj, pos, Quaternion.identity);
        tempObj.transform.SetParent(parentObj);
        tempObj.transform.localScale = obj.GetScale();

        tempObj.SetActive(true);
        return tempObj;
    }

    /// <summary>
    /// Splits the total greedily from the last denomination to the first, so moneyVal must be
    /// ascending and line up with moneySprs. With values 1,5,10 and a total of 17 it spawns 10, 5,
    /// 1 and 1. Each piece lands within one unit of the parent on x and y, keeps its value as its
    /// id and its index as its group, and any remainder below the smallest value is dropped.
    /// </summary>
    public static GameObject[] GenerateMoney(int totalValue, GameObject runTimeObj, Sprite[] moneySprs, int[] moneyVal, Transform parentObj, float spriteRatio = 100)
    {
        List<GameObject> lst = new List<GameObject>();
        for (int i = moneyVal.Length - 1; i >= 0; i--)
        {
            if (totalValue <= 0) break;
            while (totalValue >= moneyVal[i])
            {
                totalValue -= moneyVal[i];
                Vector3 pos = parentObj.transform.position;
                float px = Random.Range(-1f, 1f);
                float py = Random.Range(-1f, 1f);
                pos = new Vector3(pos.x + px, pos.y + py, pos.z);
                lst.Add(CreateGameObject(runTimeObj, moneySprs[i], pos, parentObj, moneyVal[i], spriteRatio, i));
            }
        }
        return lst.ToArray();
    }

    public static Animator EyeControl(Animator ac, string stateName) {
		// Plays the state only when layer 0 is not already in it, so calls made every frame do not
		// restart the animation.
		if (ac.GetCurrentAnimatorStateInfo(0).IsName(stateName)) {
		} else {
			ac.Play (stateName);
		}
		return ac;
	}

    public static void AddCoins(int n) {
        // A missing key reads as 0.
        int tempCoins = PlayerPrefs.GetInt("CoinCount", 0);
        tempCoins += n;
        PlayerPrefs.SetInt("CoinCount", tempCoins);
    }

    public static void RemoveCoins(int n)
    {
        int tempCoins = PlayerPrefs.GetInt("CoinCount", 0);
        tempCoins -= n;
        PlayerPrefs.SetInt("CoinCount", tempCoins);
    }

	/// <summary>
	/// Splits the saved string into characters, sets index n to "1", rejoins it and saves it, so
	/// "000" with n 1 becomes "010". n must be below the string length, which means AddLevels must
	/// have created that slot first.
	/// </summary>
	public static void UpdateLevels(string levelName, int n){
		string levelString = string.Empty;
		levelString = PlayerPrefs.GetString(levelName);
		levelsComplete = new string[levelString.Length];
		for (int i = 0; i < levelString.Length; i++) {
			levelsComplete[i] = levelString[i].ToString();
		}
		levelsComplete [n] = "1";
		levelString = string.Empty;
		for (int i = 0; i < levelsComplete.Length; i++) {
			levelString += levelsComplete[i];
		}
		PlayerPrefs.SetString (levelName, levelString);
		print ("STR " + levelString);
	}
	
	/// <summary>
	/// Appends levelCount "0" entries to the saved string, so "10" with 2 becomes "1000"; a missing
	/// key starts from an empty string.
	/// </summary>
	public static void AddLevels(string levelName, int levelCount){
		string levelString = string.Empty;
		levelString = PlayerPrefs.GetString(levelName);
		levelsComplete = new string[levelString.Length + levelCount];
		for (int i = 0; i < levelsComplete.Length; i++) {
			if(i < levelString.Length){
				levelsComplete[i] = levelString[i].ToString();
			}else{
				levelsComplete[i] = "0"; 
			}
		}
		
		levelString = string.Empty;
		for (int i = 0; i < levelsComplete.Length; i++) {
			levelString += levelsComplete[i];
		}
		PlayerPrefs.SetString (levelName, levelString);
		print ("Add Level str " + levelString);
	}

    /// <summary>
    /// Forces the width to 130 and derives the height from the sprite's aspect ratio, rounded down,
    /// so narrow sprites are scaled up too. A 2 by 1 sprite gives 130 by 65.
    /// </summary>
    public static GameObject SetSpriteG(GameObject obj, Sprite spr, GameObject _panel3, GameObject _resize, GameObject[] _Btns)
    {
        float w = 0, h = 0;
        obj.GetComponent<Image>().sprite = spr;
        w = spr.bounds.size.x * 130;
        h = spr.bounds.size.y * 130;
        float aspectRatio = w / h;

        while (w > 130)
        {
            w--;
        }
        w = 130;
        h = w / aspectRatio;
        h = Mathf.Floor(h);

        obj.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
        return obj;
    }

    /// <summary>
    /// Shrinks width by one unit and recomputes height from the aspect ratio, rounded down: 200 by
    /// 100 becomes 199 by 99.
    /// </summary>
    public static GameObject resizeButtons(GameObject obj, Rect rect)
    {
        float w = 0, h = 0;
        w = rect.width;
        h = rect.height;
        float aspectRatio = w / h;

        w--;
        h = w / aspectRatio;
        h = Mathf.Floor(h);

        obj.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
        return obj;
    }

    /// <summary>
    /// Sums button heights, reserves 77 units of the panel's height, and spreads the rest across
    /// Btns.Length+1 gaps. If the buttons exceed the space left after 3 units per gap, every button
    /// shrinks one step and the check repeats until they fit, then setPosition runs.
    /// </summary>
    public static void checkHeight()
    {
        float temp = 0;
        for (int i = 0; i < Btns.Length; i++)
        {
            pos[i] = Btns[i].GetComponent<RectTransform>().rect;
            temp += pos[i].height;
        }
        btnHeight = temp;
        btnSpace = (panel3.GetComponent<RectTransform>().rect.height - 77 - btnHeight) / (Btns.Length + 1);
        float viewHeight = panel3.GetComponent<RectTransform>().rect.height - 77 - (Btns.Length + 1) * 3;
        if (temp > viewHeight)
        {
            for (int i = 0; i < Btns.Length; i++)
            {
                CommonManager.resizeButtons(Btns[i], pos[i]);
            }
            checkHeight();
        }
        else
        {
            setPosition();
        }
    }

    /// <summary>
    /// Stacks the buttons downward, the first with its top at local y 0 and each next one below the
    /// previous by their half heights plus btnSpace.
    /// </summary>
    public static void setPosition()
    {
        Btns[0].transform.localPosition = new Vector3(0, -Btns[0].GetComponent<RectTransform>().rect.height / 2, 0);

        for (int i = 1; i < Btns.Length; i++)
        {
            float yPos = Btns[i-1].GetComponent<RectTransform>().anchoredPosition.y - (Btns[i - 1].GetComponent<RectTransform>().rect.height / 2 + btnSpace + Btns[i].GetComponent<RectTransform>().rect.height / 2);
            Btns[i].transform.localPosition = new Vector3(0, yPos, 0);
        }
        // Half of the panel height that the stack leaves unused, which moves resize down from
        // parentStartY to centre the stack.
        float gapBtn = (panel3.GetComponent<RectTransform>().rect.height - 77 - (btnHeight + btnSpace * (Btns.Length - 1))) / 2;
        resize.transform.localPosition = new Vector3(0, parentStartY - gapBtn, 0);
    }
}
