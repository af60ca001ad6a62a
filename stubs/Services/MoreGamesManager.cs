// Stand-in for the publisher's more-games service, found by name "MoreGamesManager". The publisher's
// screen of its other games cannot be reached here, so Show only logs that it would show it.
using UnityEngine;

public class MoreGamesManager : MonoBehaviour
{
    public void Show() => Debug.Log("MoreGamesManager: would show the more-games screen");
}
