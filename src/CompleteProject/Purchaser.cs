using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System;
namespace CompleteProject
{



    // Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        [HideInInspector]
        public bool isIOS;
        public string BundleIdIOS = string.Empty;
        // Product identifiers for all products capable of being purchased: 
        // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
        // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
        // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

        // General product identifiers for the consumable, non-consumable, and subscription products.
        // Use these handles in the code to reference which product to purchase. Also use these values 
        // when defining the Product Identifiers on the store.
        public static string kProductIDConsumable = "consumable";
        public static string kProductIDNonConsumable = "nonconsumable";
        public static string kProductIDSubscription = "subscription";
        public static string PRODUCT_2000_COINS = "coins_pack1";
        public static string PRODUCT_7500_COINS = "coins_pack2";
        public static string PRODUCT_17500_COINS = "coins_pack3";
        public static string PRODUCT_35000_COINS = "coins_pack4";
        public static string PRODUCT_50000_COINS = "coins_pack5";
        public static string PRODUCT_NOADS = "no_ads";
        public static string PRODUCT_UNLOCK = "unlock_all";
        public static string price1Txt="0";
        public static string price2Txt="0";
        public static string price3Txt="0";
        public static string price4Txt="0";
        public static string price5Txt="0";
        public Text[] PrizeTxts;
        // Apple App Store-specific product identifier for the subscription product.
        private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

        // Google Play Store-specific product identifier subscription product.
        private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

        private static IStoreController m_StoreController;          // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        private PurchaseCoins purchase;
        void Awake()
        {
            PrizeTxts[0].text = price1Txt;
            PrizeTxts[1].text = price2Txt;
            PrizeTxts[2].text = price3Txt;
            PrizeTxts[3].text = price4Txt;
            PrizeTxts[4].text = price5Txt;

            
        }

        void Start()
        {
            purchase = gameObject.GetComponent<PurchaseCoins>();
            if (isIOS && !PRODUCT_NOADS.StartsWith(BundleIdIOS + ".", StringComparison.Ordinal))
            {
                PRODUCT_2000_COINS = BundleIdIOS + "." + PRODUCT_2000_COINS;
                PRODUCT_7500_COINS = BundleIdIOS + "." + PRODUCT_7500_COINS;
                PRODUCT_17500_COINS = BundleIdIOS + "." + PRODUCT_17500_COINS;
                PRODUCT_35000_COINS = BundleIdIOS + "." + PRODUCT_35000_COINS;
                PRODUCT_50000_COINS = BundleIdIOS + "." + PRODUCT_50000_COINS;
                PRODUCT_NOADS = BundleIdIOS + "." + PRODUCT_NOADS;
                PRODUCT_UNLOCK = BundleIdIOS + "." + PRODUCT_UNLOCK;
            }

            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null)
            { // Begin to configure our connection to Purchasing
                InitializePurchasing();
            }
        }


        public void InitializePurchasing()
        {
            // If we have already connected to Purchasing ...
            if (IsInitialized())
            { // ... we are done here.
                return;
            }

            // Create a builder, first passing in a suite of Unity provided stores.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // Add a product to sell / restore by way of its identifier.
            builder.AddProduct(PRODUCT_2000_COINS, ProductType.Consumable);
            builder.AddProduct(PRODUCT_7500_COINS, ProductType.Consumable);
            builder.AddProduct(PRODUCT_17500_COINS, ProductType.Consumable);
            builder.AddProduct(PRODUCT_35000_COINS, ProductType.Consumable);
            builder.AddProduct(PRODUCT_50000_COINS, ProductType.Consumable);
            builder.AddProduct(PRODUCT_NOADS, ProductType.NonConsumable);
            builder.AddProduct(PRODUCT_UNLOCK, ProductType.NonConsumable);

            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
            // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }


        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }


        public void BuyConsumable()
        {
            // Buy the consumable product using its general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(kProductIDConsumable);
        }


        public void BuyNonConsumable()
        {
            // Buy the non-consumable product using its general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(kProductIDNonConsumable);
        }

        public void BuySubscription()
        {
            // Buy the subscription product using its the general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(kProductIDSubscription);
        }

        public void Buy2000Coins()
        {
            BuyProductID(PRODUCT_2000_COINS);
        }

        public void Buy7500Coins()
        {
            BuyProductID(PRODUCT_7500_COINS);
        }

        public void Buy17500Coins()
        {
            BuyProductID(PRODUCT_17500_COINS);
        }

        public void Buy35000Coins()
        {
            BuyProductID(PRODUCT_35000_COINS);
        }

        public void Buy50000Coins()
        {
            BuyProductID(PRODUCT_50000_COINS);
        }

        public void BuyNoAds()
        {
            BuyProductID(PRODUCT_NOADS);
        }
        public void BuyUnlockAll()
        {
            BuyProductID(PRODUCT_UNLOCK);
        }
        void BuyProductID(string productId)
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {

                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log("Product Available.");
                }
                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }


        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {// ... report the situation and stop restoring. 
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            { // ... begin restoring purchases
                Debug.Log("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) =>
                { // The first phase of restoration. If no more responses are received on ProcessPurchase then no purchases
                    // are available to be restored.
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            // Otherwise ...
            else
            {// We are not running on an Apple device. No work is necessary to restore purchases.
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }


        //  
        // --- IStoreListener
        //


        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            Debug.Log("OnInitialized: PASS");

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;

            string price1Currency = controller.products.WithID(PRODUCT_2000_COINS).metadata.isoCurrencyCode;
            string price1Value = controller.products.WithID(PRODUCT_2000_COINS).metadata.localizedPrice.ToString();
            string price2Value = controller.products.WithID(PRODUCT_7500_COINS).metadata.localizedPrice.ToString();
            string price3Value = controller.products.WithID(PRODUCT_17500_COINS).metadata.localizedPrice.ToString();
            string price4Value = controller.products.WithID(PRODUCT_35000_COINS).metadata.localizedPrice.ToString();
            string price5Value = controller.products.WithID(PRODUCT_50000_COINS).metadata.localizedPrice.ToString();
            PrizeTxts[0].text = price1Currency + " " + price1Value;
            PrizeTxts[1].text = price1Currency + " " + price2Value;
            PrizeTxts[2].text = price1Currency + " " + price3Value;
            PrizeTxts[3].text = price1Currency + " " + price4Value;
            PrizeTxts[4].text = price1Currency + " " + price5Value;
            price1Txt = PrizeTxts[0].text;
            price2Txt = PrizeTxts[1].text;
            price3Txt = PrizeTxts[2].text;
            price4Txt = PrizeTxts[3].text;
            price5Txt = PrizeTxts[4].text;
        }


        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }
        


        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // A consumable product has been purchased by this user.
            if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_2000_COINS, StringComparison.Ordinal))
            { 
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                purchase.PurchaseCompleted(0);

            }
            else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_7500_COINS, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                purchase.PurchaseCompleted(1);
            }

            else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_17500_COINS, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                purchase.PurchaseCompleted(2);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_35000_COINS, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                purchase.PurchaseCompleted(3);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_50000_COINS, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                purchase.PurchaseCompleted(4);
            }

            // Or ... an non-consumable product has been purchased by this user.
            else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_NOADS, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                purchase.PurchaseNonConsumableCompleted(0);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_UNLOCK, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                purchase.PurchaseNonConsumableCompleted(1);
            }
            // Or ... a subscription product has been purchased by this user.
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }

            // Or ... an unknown product has been purchased by this user.
            else
            {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
                purchase.PurchaseFailed();
            }

            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
            // saving purchased products to the cloud, and when that save is delayed. 
            return PurchaseProcessingResult.Complete;
        }


        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
            purchase.PurchaseFailed();
        }
    }
}
