/*
 * Sets up Unity IAP with three non-consumable products, starts purchases for them and records
 * ownership in Util storage under "publicity", "lifes" and "kunais": -1 when owned, 0 when not.
 * Start writes these flags from receipts, and ProcessPurchase writes -1 after a purchase.
 * GameController reads the flags to hide bought items and the ad object, and IAPModal reaches the
 * store through the static Instance.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
    public static string PRODUCT_NO_ADS = "noads"; 
    public static string PRODUCT_LIFES = "3_lifes";
    public static string PRODUCT_KUNAIS = "6_kunais";
    /// <summary>
    /// Static, so the controller outlives scene reloads and Start skips reinitializing once it is
    /// set.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Set in Awake; the most recently awakened instance is the one IAPModal calls.
    /// </summary>
    public static IAPManager Instance { get; set; }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (m_StoreController == null)
            InitializePurchasing();
        // Each product's flag is rewritten from its receipt on every Start.
        Util.SaveInfo(Check(PRODUCT_NO_ADS) ? -1 : 0, "publicity");
        Util.SaveInfo(Check(PRODUCT_LIFES) ? -1 : 0, "lifes");
        Util.SaveInfo(Check(PRODUCT_KUNAIS) ? -1 : 0, "kunais");
    }

    /// <summary>
    /// True only when the product exists and has a receipt.
    /// </summary>
    bool Check(string id)
    {
        Product f = m_StoreController.products.WithID(id);
        return f != null ? f.hasReceipt ? true : false : false;
    }

    /// <summary>
    /// Initialization completes asynchronously through OnInitialized, which fills both static
    /// fields that IsInitialized checks.
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
            return;
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(PRODUCT_NO_ADS, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_LIFES, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_KUNAIS, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyNoAds()
    {
        BuyProductID(PRODUCT_NO_ADS);
    }

    public void BuyLifes()
    {
        BuyProductID(PRODUCT_LIFES);
    }

    public void BuyKunais()
    {
        BuyProductID(PRODUCT_KUNAIS);
    }

    /// <summary>
    /// Requires finished initialization and a product the store marks as purchasable; the outcome
    /// arrives later in ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id)); 
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Returning Complete tells Unity IAP the purchase is fully handled, so it is not delivered
    /// again; unrecognized ids are logged but still completed.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_NO_ADS, System.StringComparison.Ordinal))
        {
            Util.SaveInfo(-1, "publicity");
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_LIFES, System.StringComparison.Ordinal))
        {
            Util.SaveInfo(-1, "lifes");
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_KUNAIS, System.StringComparison.Ordinal))
        {
            Util.SaveInfo(-1, "kunais");
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}
