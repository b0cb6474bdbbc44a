using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour,IStoreListener
{
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    //PRODUCTS
    public static string iapBoostTapper = "com.ixrelia.trending.boosttaps";
    public static string iapBoostFollowers = "com.ixrelia.trending.boostpost";
    public static string iapBoostCM = "com.ixrelia.trending.boostcm";
    public static string iapUpdateTapper = "com.ixrelia.trending.updateclicks";
    public static string iapUpdateFollowers = "com.ixrelia.trending.updatefollowers";
    public static string iapUpdateCM = "com.ixrelia.trending.updatecm";

    //DIALOG
    public GameObject PanelActivityP,PanelActivityL;
    private void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();

        }
    }

    /// <summary>
    /// initialize the product id
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(iapBoostTapper, ProductType.Consumable);
        builder.AddProduct(iapBoostFollowers, ProductType.Consumable);
        builder.AddProduct(iapBoostCM, ProductType.Consumable);
        builder.AddProduct(iapUpdateTapper, ProductType.Consumable);
        builder.AddProduct(iapUpdateFollowers, ProductType.Consumable);
        builder.AddProduct(iapUpdateCM, ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable(StoreProductsTypes type)
    {
        switch (type)
        {
            case StoreProductsTypes.TapperBoost:
                BuyProductID(iapBoostTapper);
                break;
            case StoreProductsTypes.PostBoost:
                BuyProductID(iapBoostFollowers);
                break;
            case StoreProductsTypes.CMBoost:
                BuyProductID(iapBoostCM);
                break;
        }
    }

    SocialNetworkScript socialNetwork;
    public void BuyConsumableUpdate(StoreProductsTypes type, SocialNetworkScript socialNetwork)
    {
        this.socialNetwork = socialNetwork;
        switch (type)
        {
            case StoreProductsTypes.TapperUpdate:
                BuyProductID(iapUpdateTapper);
                break;
            case StoreProductsTypes.PostUpdate:
                BuyProductID(iapUpdateFollowers);
                break;
            case StoreProductsTypes.CMUpdate:
                BuyProductID(iapUpdateCM);
                break;
        }
    }

    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            //product to purchase
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
                //if we are waiting after purchasing...
                Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);//choose the size
                PanelActivityL.SetActive(true);
                PanelActivityP.SetActive(true);
                Handheld.StartActivityIndicator();//start the activity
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

    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting for initialization
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restore purchases here.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                MonoBehaviourSingleton<ShopsAndMenus>.Instance.ResponseRestorePurchases();
            });

        }
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            MonoBehaviourSingleton<ShopsAndMenus>.Instance.ResponseRestorePurchases();
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// process the purchase result
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        PanelActivityL.SetActive(false);
        PanelActivityP.SetActive(false);
        Handheld.StopActivityIndicator();//puchase ok. stop activity indicator

        //Consumable items, we mark as purchased/owned
        if (String.Equals(args.purchasedProduct.definition.id, iapBoostTapper, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            MonoBehaviourSingleton<BoostersManager>.Instance.ActivatePremiumClicksBoost();
            MonoBehaviourSingletonPersistent<AdManager>.Instance.DisableInterstitialPermanent();
            MonoBehaviourSingleton<AnalyticsController>.Instance.PurchaseEvent(StoreProductsTypes.TapperBoost);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, iapBoostFollowers, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            MonoBehaviourSingleton<BoostersManager>.Instance.ActivatePremiumFollowersBoost();
            MonoBehaviourSingletonPersistent<AdManager>.Instance.DisableInterstitialPermanent();
            MonoBehaviourSingleton<AnalyticsController>.Instance.PurchaseEvent(StoreProductsTypes.PostBoost);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, iapBoostCM, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            MonoBehaviourSingleton<BoostersManager>.Instance.ActivatePremiumManagersBoost();
            MonoBehaviourSingletonPersistent<AdManager>.Instance.DisableInterstitialPermanent();
            MonoBehaviourSingleton<AnalyticsController>.Instance.PurchaseEvent(StoreProductsTypes.CMBoost);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, iapUpdateTapper, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            socialNetwork.Upgrade1Premium();
            MonoBehaviourSingletonPersistent<AdManager>.Instance.DisableInterstitialPermanent();
            MonoBehaviourSingleton<AnalyticsController>.Instance.PurchaseEvent(StoreProductsTypes.TapperUpdate);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, iapUpdateFollowers, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            socialNetwork.Upgrade2Premium();
            MonoBehaviourSingletonPersistent<AdManager>.Instance.DisableInterstitialPermanent();
            MonoBehaviourSingleton<AnalyticsController>.Instance.PurchaseEvent(StoreProductsTypes.PostUpdate);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, iapUpdateCM, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            socialNetwork.Upgrade3Premium();
            MonoBehaviourSingletonPersistent<AdManager>.Instance.DisableInterstitialPermanent();
            MonoBehaviourSingleton<AnalyticsController>.Instance.PurchaseEvent(StoreProductsTypes.CMUpdate);
        }
        //If for some reason we get a product we don't recognize, we check the logs
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still
        // saving purchased products to the cloud, and when that save is delayed. (currently is immediately returning)
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Consider showing UI messaging that the purchase was not 
        //completed to the user, and encourage the user to try again or to contact support, as the user may have been charged.
        Handheld.StopActivityIndicator();//fail
        PanelActivityL.SetActive(false);
        PanelActivityP.SetActive(false);

        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
