using UnityEngine;

public class Intersticial : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        string[] list = { "YOUR_TEST_DEVICE_ID_1", "YOUR_TEST_DEVICE_ID_2" };
        // Test devices are set before the interstitial is prepared, so the first request already
        // carries them.
        EasyGoogleMobileAds.GetInterstitialManager().SetTestDevices(true, list);

        //Android Intersticial
        EasyGoogleMobileAds.GetInterstitialManager().PrepareInterstitial(
            "YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
