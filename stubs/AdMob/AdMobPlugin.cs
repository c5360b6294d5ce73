// Stand-in for the ad plug-in (AdMob): no network and no banner; it prints what the banner would do.
using UnityEngine;

public class AdMobPlugin : MonoBehaviour
{
    public string publisherId;
    public string[] testDeviceIds = new string[0];

    public void Init()
    {
        Debug.Log(string.Format("AdMob: init, publisher {0}, test devices {1}", publisherId, string.Join(",", testDeviceIds)));
    }

    public void Show()
    {
        Debug.Log("AdMob: banner shown");
    }

    public void Hide()
    {
        Debug.Log("AdMob: banner hidden");
    }
}
