using UnityEngine;

public class FoodPopup : MonoBehaviour {
	/// to open or close the Food Popup
	public GameObject FoodPop;
	public GameObject blockBG;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	// code is to open the Food Menu
	public void OpenFoodMenu()
	{
        FoodPop.popUp(0, 1, 0.75f);
        blockBG.SetActive(true);
	}
	
	public void closeFoodPop()
	{
        FoodPop.popUp(1, 0, 0.75f);
        blockBG.SetActive(false);
	}
	
}
