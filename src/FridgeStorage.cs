/*
 * Keeps a count for each food item in PlayerPrefs, builds a scrollable row of food tiles from
 * those counts each time the object is enabled, and lets the player drag a tile's sprite onto the
 * cat. A drop within 1.5 units of MainCat starts eating, subtracts one from that item's saved
 * count and rebuilds the row. A drop farther away sends the dragged sprite back to where it
 * started. The isEating flag blocks every drag handler until EatFinished clears it, and counts are
 * held as strings in stockCount and parsed back when tiles are built.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FridgeStorage : MonoBehaviour
{
    public GameObject TableParent;
    public GameObject PrefabObj;
    public GameObject NextBtn;
    public GameObject PrevBtn;

    public GameObject MainCat;
    public GameObject RunObj;
    public GameObject CatPlayer;

    /// <summary>
    /// checkStock rebuilds this with one entry per stockSpr element, so both arrays share indices;
    /// that index is also the PlayerPrefs key suffix and the tile name prefix.
    /// </summary>
    public string[] stockCount;
    public Sprite[] stockSpr;

    public List<GameObject> foods = new List<GameObject>();
    public ScrollRect scroll;
    public bool isScrolling;

    /// <summary>
    /// Number of items with a positive count in the last build; more than three enables the scroll
    /// buttons.
    /// </summary>
    int foodCount = 0;

    /// <summary>
    /// Item index taken from the dragged tile's name, used when the drop lands on the cat.
    /// </summary>
    private int curDragID;
    private float tempPos;
    GameObject curObj;
    Vector3 startPos;
    bool isEating;

    private SettingsManager settingsMngr;

    private void Start()
    {
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
    }

    /// <summary>
    /// Shows MainCat in place of CatPlayer and rebuilds tiles from saved counts; closeFridge swaps
    /// the two cats back.
    /// </summary>
    void OnEnable () {
        CatPlayer.SetActive(false);
        MainCat.SetActive(true);
        RefreshTableFood();
    }

    void checkStock()
    {
        stockCount = new string[stockSpr.Length];
        for (int i = 0; i < stockSpr.Length; i++)
        {
            // An item that was never stored reads as 0.
            int count = PlayerPrefs.GetInt("FridgeStockCount" + i, 0);
            stockCount[i] = count.ToString();
        }
    }

    public void addStockToFridge(int StockId, int StockCount)
    {
        // Adds to the saved total: stored 2 plus StockCount 3 saves 5. The table is not refreshed
        // here.
        StockCount += PlayerPrefs.GetInt("FridgeStockCount" + StockId, 0);
        PlayerPrefs.SetInt("FridgeStockCount" + StockId, StockCount);
    }
    public void removeStockFromFridge(int StockId, int StockCount)
    {
        int currCount = PlayerPrefs.GetInt("FridgeStockCount" + StockId, 0);
        currCount = currCount - StockCount;

        PlayerPrefs.SetInt("FridgeStockCount" + StockId, currCount);
        // Rebuilding updates the tile label, and a count that reaches zero drops its tile because
        // showStockInTable skips counts of zero or less.
        RefreshTableFood();
    }

    public void showStockInTable()
    {
        foodCount = 0;
        NextBtn.SetActive(false);
        PrevBtn.SetActive(false);
        for (int i = 0; i < stockSpr.Length; i++)
        {
            // Counts "0", "2", "5" give tiles for ids 1 and 2, so foodCount is 2 and the buttons
            // stay hidden.
            if (int.Parse(stockCount[i]) > 0)
            {
                foodCount = foodCount + 1;
                AddObjectInTable(i, int.Parse(stockCount[i]));
            }
        }
        // Every build starts the row at its left end; RefreshTableFood restores the earlier
        // position afterwards.
        scroll.horizontalNormalizedPosition = 0;
        if (foodCount > 3)
        {
            NextBtn.SetActive(true);
            PrevBtn.SetActive(true);
        }

        // Sets each tile's local z back to 0 after it is parented under TableParent.
        for (int i = 0; i < foods.Count; i++)
        {
            Vector3 temp = foods[i].GetComponent<RectTransform>().localPosition;
            temp.z = 0;
            foods[i].GetComponent<RectTransform>().localPosition = temp;
        }
    }

    void AddObjectInTable(int Id, int Count)
    {
        var pr = Instantiate(PrefabObj);
        pr.transform.position = Vector3.zero;
        pr.transform.SetParent(TableParent.transform);
        // BeginDragFood reads the item index back from this "id-count" name: "3-7" gives 3.
        pr.name = Id + "-" + Count;
        pr.GetComponent<Image>().sprite = stockSpr[Id];
        // The count label is the prefab's second child, so the prefab needs at least two children.
        pr.transform.GetChild(1).gameObject.GetComponent<Text>().text = Count.ToString();
        pr.SetScale(1);
        pr.SetActive(true);

        foods.Add(pr);
    }

    /// <summary>
    /// Each frame hides Prev at the left end and Next at the right end; between the ends both show
    /// only when more than three tiles exist.
    /// </summary>
    void Update()
    {
        if (scroll.horizontalNormalizedPosition <= 0)
        {
            PrevBtn.SetActive(false);
        }
        else if (foodCount > 3)
        {
            PrevBtn.SetActive(true);
        }
        else
        {
            PrevBtn.SetActive(false);
        }

        if (scroll.horizontalNormalizedPosition >= 1)
        {
            NextBtn.SetActive(false);
        }
        else if (foodCount > 3)
        {
            NextBtn.SetActive(true);
        }
        else
        {
            NextBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Each call moves a fixed 0.25 of the normalized range: n 0 moves toward the end, any other
    /// value toward the start.
    /// </summary>
    public void ScrollFood(int n)
    {
        float f = scroll.content.sizeDelta.x;
        f = 0.25f;

        if (n == 0)
        {
            scroll.horizontalNormalizedPosition += f;
        }
        else
        {
            scroll.horizontalNormalizedPosition -= f;
        }
    }

    public void BeginDragFood(GameObject obj)
    {
        if (!isEating)
        {
            curDragID = int.Parse(obj.name.Split('-')[0]);
            RunObj.SetSprite(obj.GetSprite(), 100, true);
            // Taken after the sprite is set; used to put RunObj back after a miss or after eating.
            startPos = RunObj.transform.position;

            curObj = obj;
        }
    }

    public void OnDragFood()
    {
        if (!isEating)
        {
            RunObj.getMousePosition();
        }
    }

    public void EndDragFood()
    {
        if (!isEating)
        {
            float dist = RunObj.getDistance(MainCat);
            if (dist < 1.5f)
            {
                PlayMouth();
                // This rebuilds every tile, including the one that was dragged.
                removeStockFromFridge(curDragID, 1);
            }
            else
            {
                RunObj.SetPosition(startPos);
            }
        }
    }

    /// <summary>
    /// Saves the scroll position, destroys the tile children, and rebuilds from PlayerPrefs. It
    /// then restores the saved position, because showStockInTable resets it to 0.
    /// </summary>
    public void RefreshTableFood()
    {
        foods.Clear();
        tempPos = scroll.horizontalNormalizedPosition;

        for (int i = 0; i < TableParent.Length(); i++)
        {
            Destroy(TableParent.transform.GetChild(i).gameObject);
        }
        checkStock();
        showStockInTable();
        scroll.horizontalNormalizedPosition = tempPos;
    }

    public void closeFridge()
    {
        CatPlayer.SetActive(true);
        MainCat.SetActive(false);
    }

    /// <summary>
    /// Places RunObj on the cat, shrinks it to zero over 3 seconds and sets isEating, which makes
    /// all three drag handlers do nothing.
    /// </summary>
    void PlayMouth()
    {
        MainCat.Play("CatEating", true);
        RunObj.SetPosition(MainCat);

        RunObj.scaleTo(0, 0, 0, 3f, this.gameObject, "EatFinished");
        isEating = true;
        settingsMngr.PlayParticleSnd(8);
    }

    /// <summary>
    /// Nothing in this class calls EatFinished; its name is passed to scaleTo with this object. It
    /// resets RunObj to startPos at scale 0.6, returns the cat to idle and stops sounds.
    /// </summary>
    void EatFinished()
    {
        isEating = false;

        RunObj.SetPosition(startPos);
        RunObj.SetScale(0.6f);

        MainCat.Play("CatIdle", true);
        settingsMngr.StopSounds();
    }
}
