/*
 * The story typewriter. Popupchange hands it lipCtrl, the mouth of the character who speaks next.
 */
using UnityEngine;

public class Typewritter : MonoBehaviour {

	public LipControl lipCtrl;
}
