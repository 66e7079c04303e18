/*
 * Wraps Unity IAP in a singleton that also acts as the store listener. On enable it either builds
 * a purchasing configuration from the two product id lists and starts initialization, or re-raises
 * OnIAPInitialized if a controller from an earlier initialization is still held in the static
 * fields. Once Unity IAP calls OnInitialized, the controller and extension provider are stored.
 * Buy and restore calls check IsInitialized and only log when it is false. Purchase outcomes
 * arrive in ProcessPurchase and OnPurchaseFailed, which pass them on through static events, so
 * granting content is up to subscribers.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using ORUI;
using System;

public class IAPManager : ORSingletonBase<IAPManager>, IStoreListener
{
	/// <summary>
	/// Ids registered as consumable when the configuration is built; BuyConsumable only accepts ids
	/// found in this list.
	/// </summary>
	public List<string> ConsumableProductIDs = new List<string>();
	public List<string> NonConsumableProductIDs = new List<string>();

	/// <summary>
	/// Static, so the controller outlives this instance and a re-enabled or new instance reuses it
	/// instead of initializing again.
	/// </summary>
	static IStoreController m_StoreController;        
	static IExtensionProvider m_StoreExtensionProvider; 

    public override string ResourceName
    {
        get
        {
            return "IAPManager";
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // A null controller means initialization has not succeeded yet, so it is started;
        // otherwise current subscribers get the product list again.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
        else
        {
            if(OnIAPInitialized != null)
            {
                OnIAPInitialized(m_StoreController.products.all);
            }
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // The id lists are read only here, so ids added after initialization are unknown to the
        // store controller.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        for (int i = 0; i < ConsumableProductIDs.Count; i++)
        {
            builder.AddProduct(ConsumableProductIDs[i], ProductType.Consumable);
        }
        for (int i = 0; i < NonConsumableProductIDs.Count; i++)
        {
            builder.AddProduct(NonConsumableProductIDs[i], ProductType.NonConsumable);
        }

        // Asynchronous: the result arrives later through OnInitialized or OnInitializeFailed on
        // this listener.
        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized()
    {
        // Both references are set together in OnInitialized, so this is true only after a
        // successful initialization.
        return (m_StoreController != null && m_StoreExtensionProvider != null);
    }

    public void BuyConsumable(string id)
    {
        int index = -1;

        // Exact ordinal match, so an id with different casing gives -1 and only a warning.
        index = ConsumableProductIDs.FindIndex(x => {
            if(string.Equals(x,id))
            {
                return true;
            }
            return false;
        });
        if(index > -1)
        {
            BuyProductID(ConsumableProductIDs[index]);
        }
        else
        {
            Debug.LogWarning("Couldn't find index of id in consumable id array");
        }
    }

    public void BuyNonConsumable(Product p)
    {
        BuyProductID(p.definition.storeSpecificId);
    }

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // A missing product, or one not available for purchase, is logged and nothing is
            // bought.
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // This only starts the purchase; the outcome comes back later through
                // ProcessPurchase or OnPurchaseFailed.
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

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring is done only on iOS and macOS players, through the Apple extension; other
        // platforms just log.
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

    #region IStoreListener Implementation

    public static event Action<Product[]> OnIAPInitialized;

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        if(OnIAPInitialized != null)
        {
            OnIAPInitialized(m_StoreController.products.all);
        }
        Debug.Log("OnInitialized: PASS");
    }

    public Product[] GetProductList()
    {
        if(IsInitialized())
        {
            // Returns null before initialization, so callers check IsInitialized first, as
            // StoreViewController does.
            return m_StoreController.products.all;
        }
        else
        {
            Debug.LogWarning("IAPManager not initialized can't return products..");
            return null;
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public static event Action<PurchaseEventArgs> EOnPurchaseProcessed;
    public static event Action<Product,PurchaseFailureReason> EOnPurchaseFailed;

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs productInfos)
    {
        Debug.Log("@IAPManager -> PurchaseProcessingResult");
        Debug.Log("@PurchaseProcessingResult purchasedProduct Id: " + productInfos.purchasedProduct.definition.id);

        if(EOnPurchaseProcessed != null)
        {
            EOnPurchaseProcessed(productInfos);
        }

        // Complete is returned once subscribers have run, so the purchase is treated as finished
        // right here.
        return PurchaseProcessingResult.Complete;        
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if(EOnPurchaseFailed != null)
        {
            EOnPurchaseFailed(product, failureReason);
        }
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    #endregion
}
