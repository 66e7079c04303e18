/*
 * Shop screen that lists Unity IAP products as StoreButtons and reacts to purchase results. Event
 * subscriptions last from OnEnable to OnDisable. Products are laid out when the view opens if
 * IAPManager is already initialized, or later when its initialized event fires. A processed
 * purchase adds the gold tied to its product id and shows a success alert; a failed one shows the
 * reason.
 */
using UnityEngine;
using ORUI;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;

public class StoreViewController : ORUIViewController<StoreViewController>
{
	public GameObject restoreBtn;	

	public StoreButton storeBtnPrefab;
	public RectTransform contentParentTransform;
	public Sprite[] coinSprites;

	public override string ResourceName
	{
		get
		{
			return "ShopViewController";
		}
	}

	private void OnDisable()
	{
        IAPManager.OnIAPInitialized -= InitStoreItems;
        IAPManager.EOnPurchaseProcessed -= IAPManager_OnProcessPurchased;
        IAPManager.EOnPurchaseFailed -= IAPManager_EOnPurchaseFailed;
    }

	private void OnEnable()
	{
        IAPManager.OnIAPInitialized += InitStoreItems;
        IAPManager.EOnPurchaseProcessed += IAPManager_OnProcessPurchased;
        IAPManager.EOnPurchaseFailed += IAPManager_EOnPurchaseFailed;
    }

    protected override void OnViewControllerOpened()
    {
        base.OnViewControllerOpened();

        // When not initialized yet, the list is built later through the OnIAPInitialized
        // subscription.
        if(IAPManager.Instance.IsInitialized())
        {
            InitStoreItems(IAPManager.Instance.GetProductList());
        }
    }

    private void IAPManager_EOnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        ORAlertViewController.Instance.PresentAlertView("Purchase of product named: " + product.metadata.localizedTitle + " failed because of reason : " + failureReason.ToString(), "Close", "Purchase Failed");
    }

    public void IAPManager_OnProcessPurchased(PurchaseEventArgs purchaseInfos)
    {
        // Each known id adds its fixed gold amount; any other id adds nothing but still gets the
        // success alert below.
        switch (purchaseInfos.purchasedProduct.definition.id)
        {
            case "com.zenvobex.150g":
                DataHolder.AddGold(150);
                break;
            case "com.zenvobex.475g":
                DataHolder.AddGold(475);
                break;
            case "com.zenvobex.825g":
                DataHolder.AddGold(825);
                break;
            case "com.zenvobex.1800g":
                DataHolder.AddGold(1800);
                break;
            case "com.zenvobex.3900g":
                DataHolder.AddGold(3900);
                break;
            case "com.zenvobex.10500g":
                DataHolder.AddGold(10500);
                break;
            case "com.zenvobex.22500g":
                DataHolder.AddGold(22500);
                break;
        }

        ORAlertViewController.Instance.PresentAlertView("Purchase of product - " + purchaseInfos.purchasedProduct.metadata.localizedTitle + " - was succesful!", "Close", "Succesful");
    }
    
    public void InitStoreItems(Product[] products)
    {
        print("@InitStoreItems " + products.Length);

        for (int i = 0; i < products.Length; i++)
        {
            var p = products[i];
            // The prefab itself becomes the first item only when it already sits under
            // contentParentTransform; every other item is a clone.
            var newItem = storeBtnPrefab;

            if (i > 0 || storeBtnPrefab.transform.parent != contentParentTransform)
            {
                newItem = Instantiate(storeBtnPrefab);
            }
            newItem.transform.SetParent(contentParentTransform, false);

            // Sprites are matched by product index, so coinSprites needs at least as many entries
            // as there are products.
            newItem.InitButton(p, coinSprites[i]);
        }

        //Set restore btn as last item
        if(restoreBtn != null)
        {
            // Moved after the new items so the restore button stays at the end of the list.
            restoreBtn.transform.SetAsLastSibling();
        }
    }
}
