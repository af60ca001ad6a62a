/*
 * Connects shop buttons to the Purchaser on the same GameObject and turns finished purchases into
 * rewards. buyCoins maps a coin amount to its product. The Purchaser later calls PurchaseCompleted
 * with a pack index, or PurchaseNonConsumableCompleted for no-ads or unlock-all, and those flags
 * are recorded in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using CompleteProject;
public class PurchaseCoins : MonoBehaviour {

	private Purchaser purchase;
    /// <summary>
    /// Indices 0 to 4 match the pack index that ProcessPurchase passes, and buyBtns must follow the
    /// same order.
    /// </summary>
    int[] coinsValue = new int[5] {2000,7500,17500,35000,50000};
    private TopPanelUI coins;
    public GameObject[] buyBtns;
    int curPanel;

    public Text info_txt;
    public GameObject removeAdsBtn;
    public GameObject unlockall_btn;

	// Use this for initialization
	void Start () {
        purchase = gameObject.GetComponent<Purchaser>();
    }
	

    public void buyCoins(int a)
    {
        // Any amount other than the five pack sizes starts no purchase.
        if (a == 2000)
        {
            purchase.Buy2000Coins();
        }
        else if (a == 7500)
        {
            purchase.Buy7500Coins();
        }

        else if (a == 17500)
        {
            purchase.Buy17500Coins();
        }
        else if (a == 35000)
        {
            purchase.Buy35000Coins();
        }
        else if (a == 50000)
        {
            purchase.Buy50000Coins();
        }
    }

    public void buyNoAds()
    {
        purchase.BuyNoAds();
    }

    public void buyUnlockAll()
    {
        purchase.BuyUnlockAll();
    }

    public void PurchaseCompleted(int n)
    {
        print("cc " + n);
        // n comes from the Purchaser, for example 2 for the 17500 pack, and it picks both the
        // button and the coin amount.
        TopPanelUI.Instance.claimCoins(buyBtns[n], coinsValue[n]);
    }
    
    public void PurchaseFailed()
    {
        print("Inside Purchase Manager : FAILED");
    }

    public void PurchaseNonConsumableCompleted(int a)
    {
        if (a == 0)
        {
            PlayerPrefs.SetInt("GAME_NOADS", 1);
            info_txt.text = "Ads Removed Successfully.";
            removeAdsBtn.EnableDrag(false);
            
            print("Purchased - NO ADS Successfully");
        }
        else if (a == 1)
        {
            // Unlock-all also sets the no-ads flag, so one purchase covers both.
            PlayerPrefs.SetInt("GAME_UNLOCK", 1);
            PlayerPrefs.SetInt("GAME_NOADS", 1);
            removeAdsBtn.EnableDrag(false);
            unlockall_btn.EnableDrag(false);
            info_txt.text = "Unlocked All Successfully.";
            print("Purchased - UNLOCK ALL Successfully");
        }
    }

}
