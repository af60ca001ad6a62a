/*
 * Each OpenDoor call swaps between DoorSpr[0] and DoorSpr[1] and plays the drop sound; the first
 * call shows DoorSpr[1].
 */
using UnityEngine;

public class DoorOpenControl : MonoBehaviour
{
    public Sprite[] DoorSpr;

    bool isOpen;

    public void OpenDoor()
    {
        if(!isOpen)
        {
            isOpen = true;
            this.gameObject.SetSprite(DoorSpr[1], 100, true);         
        }
        else
        {
            isOpen = false;
            this.gameObject.SetSprite(DoorSpr[0], 100, true);
        }
        SettingsManager.Instance.DropSnd();
    }
}
