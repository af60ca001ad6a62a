using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// Guides the story room step by step. An arrow first points at the book. ShowPopup opens the popup
/// book and stops the book from being dragged, and StartRead changes the popup's sprite and reveals
/// the page buttons. A typewriter routine adds one character every 0.1 s through Invoke and shows
/// the next button when the text is complete.
/// </summary>
public class StoryRoomManager : MonoBehaviour {

    public GameObject book;
    public GameObject popupBook;
    public GameObject popup;
    public GameObject hAd;
    public GameObject arrow;
    public GameObject nextBtn;
    public GameObject[] btns;
    public Text txtBox;
    public Sprite[] bookSprs;

    private int txtcount;
    private bool isTyping;
    private SettingsManager settingsMngr;

    private string curWord = "aaaa 1111 bbbb 22222 cccccc ddddd eeee fffff fgggggg hhhh iiii jjjjjj";

    // Use this for initialization
    void Start () {
        hAd = GameObject.Find("housead300x250");
        if(hAd!=null)
        { 
            hAd.HAdHideAndSetDefaultPos();
        }
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
}

	// Update is called once per frame
	void Update () {
		
	}

    public void EnableBook()
    {
        // Points the arrow at the closed book to start the guide.
        arrow.SetPositionAndVisible(book, true);
    }
    private void EnablePopupBook()
    {
        arrow.SetPositionAndVisible(popupBook, true);
    }

    public void ShowPopup()
    {
        arrow.SetActive(false);
        popup.popUp(0, 1, 1);
        EnablePopupBook();
        settingsMngr.BtnClickSnd();
        // Dragging of the book is turned off while the popup is open.
        book.EnableDrag(false);
    }

    public void StartRead()
    {
        arrow.SetActive(false);
        popupBook.SetSprite(bookSprs[1], 100f, true);
        settingsMngr.BtnClickSnd();

        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].SetActive(true);
        }
    }

    /// <summary>
    /// The first call, made while isTyping is false, empties the box, resets the counter and saves
    /// str in curWord so retype can make the same call again. Each call adds one character and
    /// schedules the next. Example: "abc" shows a, b and c 0.1 s apart, and the fourth call shows
    /// nextBtn.
    /// </summary>
    private void wordTypewritter(string str)
    {
        if (!isTyping)
        {
            isTyping = true;
            txtcount = 0;
            txtBox.text = string.Empty;
            curWord = str;
        }

        if (txtcount < str.Length)
        {
            txtBox.text += str[txtcount].ToString();
            txtcount++;
            Invoke("retype", 0.1f);
        }
        else
        {
            nextBtn.SetActive(true);
        }
    }

    private void retype()
    {
        wordTypewritter(curWord);
    }

    private void SetNative()
    {
        // Turning these CanvasGroup flags off lets clicks pass through the popup. The popup must
        // have a CanvasGroup.
        popup.GetComponent<CanvasGroup>().blocksRaycasts = false;
        popup.GetComponent<CanvasGroup>().interactable = false;
        EnablePopupBook();
    }

    private void RemoveSpace()
    {
    }
}
