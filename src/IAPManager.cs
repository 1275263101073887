/*
 * Sets up Unity IAP with four consumable red spirit products and handles its callbacks.
 * InitializePurchasing registers the product IDs, and UnityPurchasing then calls OnInitialized to
 * store the controller and extension provider, or OnInitializeFailed. The Buy methods play a click
 * and start a purchase only once that controller exists. The store answers through
 * ProcessPurchase, which grants the matching red spirit amount through GameController, shows it
 * and saves, or through OnPurchaseFailed, which only logs.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;

public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager Instance => instance;

    private static IAPManager instance;

    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    // Product identifiers of the consumable products.
    static string RedSpirit_VerySmallIDConsumable = "redspirit_1";
    static string RedSpirit_SmallIDConsumable = "redspirit_2";
    static string RedSpirit_NormalIDConsumable = "redspirit_3";
    static string RedSpirit_BigIDConsumable = "redspirit_4";

    private void Start()
    {
        // The controller is static and outlives this instance, so initialization runs only when no
        // earlier instance has finished it.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    private void Awake()
    {
        instance = this;
    }

    public void InitializePurchasing()
    {
        // IsInitialized stays false until OnInitialized runs, so a call made while initialization
        // is still pending builds and initializes again.
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(RedSpirit_VerySmallIDConsumable, ProductType.Consumable);
        builder.AddProduct(RedSpirit_SmallIDConsumable, ProductType.Consumable);
        builder.AddProduct(RedSpirit_NormalIDConsumable, ProductType.Consumable);
        builder.AddProduct(RedSpirit_BigIDConsumable, ProductType.Consumable);

        // Initialize is asynchronous: it returns before the store answers, and the result arrives
        // in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyRedSpiritVerySmallConsumable()
    {
        SoundManager.Instance.PlaySound("ButtonClick");
        BuyProductID(RedSpirit_VerySmallIDConsumable);
    }
    public void BuyRedSpiritSmallConsumable()
    {
        SoundManager.Instance.PlaySound("ButtonClick");
        BuyProductID(RedSpirit_SmallIDConsumable);
    }
    public void BuyRedSpiritNormalConsumable() 
    {
        SoundManager.Instance.PlaySound("ButtonClick");
        BuyProductID(RedSpirit_NormalIDConsumable);
    }
    public void BuyRedSpiritBigConsumable()
    {
        SoundManager.Instance.PlaySound("ButtonClick");
        BuyProductID(RedSpirit_BigIDConsumable);
    }


    private void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        try
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                // A missing or unavailable product is only logged; the player sees no message.
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // InitiatePurchase returns at once; the grant happens later in
                    // ProcessPurchase, or OnPurchaseFailed reports the failure.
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
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }




    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        // These static fields are what IsInitialized checks, so purchases become possible from
        // here on.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Product IDs are matched with ordinal, case-sensitive comparison. Each branch sends the same
    /// achievement, plays the Buy sound, adds its amount through GainRedSpirit (990, 1800, 3900 or
    /// 24000), shows it in the reward popup, and saves right away so the grant is stored before the
    /// purchase is reported complete.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, RedSpirit_VerySmallIDConsumable, StringComparison.Ordinal))
        {
            GoogleManager.Instance.SendAchivement("YOUR_ACHIEVEMENT_ID");
            SoundManager.Instance.PlaySound("Buy");
            // GainRedSpirit relies on GameController's DataManager reference, which is assigned in
            // that object's Start.
            GameController.Instance.GainRedSpirit(990);
            PopupManager.Instance.showReward.GainReward(PopupManager.Instance.redSprite, 990);
            DataManager.Instance.SaveGameData();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, RedSpirit_SmallIDConsumable, StringComparison.Ordinal))
        {
            GoogleManager.Instance.SendAchivement("YOUR_ACHIEVEMENT_ID");
            SoundManager.Instance.PlaySound("Buy");
            GameController.Instance.GainRedSpirit(1800);
            PopupManager.Instance.showReward.GainReward(PopupManager.Instance.redSprite, 1800);
            DataManager.Instance.SaveGameData();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, RedSpirit_NormalIDConsumable, StringComparison.Ordinal))
        {
            GoogleManager.Instance.SendAchivement("YOUR_ACHIEVEMENT_ID");
            SoundManager.Instance.PlaySound("Buy");
            GameController.Instance.GainRedSpirit(3900);
            PopupManager.Instance.showReward.GainReward(PopupManager.Instance.redSprite, 3900);
            DataManager.Instance.SaveGameData();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, RedSpirit_BigIDConsumable, StringComparison.Ordinal))
        {
            GoogleManager.Instance.SendAchivement("YOUR_ACHIEVEMENT_ID");
            SoundManager.Instance.PlaySound("Buy");
            GameController.Instance.GainRedSpirit(24000);
            PopupManager.Instance.showReward.GainReward(PopupManager.Instance.redSprite, 24000);
            DataManager.Instance.SaveGameData();
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete tells Unity IAP the transaction is finished and should not be delivered again;
        // it is returned for unrecognized products as well.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs storeSpecificId, which is not necessarily the same as the definition id matched in
        // ProcessPurchase.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
