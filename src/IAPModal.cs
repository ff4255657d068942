/*
 * Forwards each shop button press to the matching purchase on the shared IAPManager instance.
 */
using UnityEngine;

public class IAPModal : MonoBehaviour
{
    public void NoAds()
    {
        IAPManager.Instance.BuyNoAds();
    }

    public void MoreLifes()
    {
        IAPManager.Instance.BuyLifes();
    }

    public void MoreKunais()
    {
        IAPManager.Instance.BuyKunais();
    }
}
