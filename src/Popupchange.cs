/*
 * Each checkCharacter call moves to the next speaker in characterOrder. It points the typewriter
 * at that character's lip control and shows its popup sprite. Calls past the end of the order do
 * nothing.
 */
using UnityEngine;

public class Popupchange : MonoBehaviour {

	public GameObject popup;
	public LipControl[] lips;
	public Sprite[] popupSpr;
	public int[] characterOrder;
	int charcount;
	public Typewritter type;	


  public void checkCharacter(){
		if (charcount < characterOrder.Length) {
			type.lipCtrl = lips[characterOrder[charcount]];
			popup.SetSprite(popupSpr[characterOrder[charcount]], 100, true);   
			charcount++;
			
		}
	}

}
