// Stand-in for the publisher's video-ads service. ChooseFabric and StitchLevel only declare a field
// of it, so it has no members.
using UnityEngine;

public class VideoAdsManager : MonoBehaviour
{
}
