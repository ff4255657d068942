// Stand-ins for the ads plug-in (EasyGoogleMobileAds) and the share plug-in (ShareAndRate): each
// writes out what it is handed, as Debug.Log does.
using UnityEngine;

public static class EasyGoogleMobileAds
{
    static readonly InterstitialManager manager = new InterstitialManager();

    public static InterstitialManager GetInterstitialManager() => manager;

    public class InterstitialManager
    {
        public void SetTestDevices(bool enabled, string[] devices) => Debug.Log("ads test devices (" + enabled + "): " + string.Join(", ", devices));
        public void PrepareInterstitial(string unitId) => Debug.Log("ads interstitial: " + unitId);
    }
}

public class ShareAndRate : MonoBehaviour
{
    public static string shareMessage;

    public void Share() => Debug.Log("share: " + shareMessage);
}
