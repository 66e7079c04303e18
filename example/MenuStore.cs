// Menu part of the store and the rewarded ad: the IAP and ad managers exist from the start (as the
// first scene holds them), the Shop button opens the store view, FreeGold plays the rewarded ad.
using UnityEngine.UI;

public static partial class Scenes
{
	static partial void MenuStore()
	{
		IAPManager iap = IAPManager.Instance;
		AdManager ads = AdManager.Instance;
		Button restore = StoreViewController.Instance.restoreBtn.GetComponent<Button>();
		restore.onClick.RemoveAllListeners();
		restore.onClick.AddListener(iap.RestorePurchases);
		Btn("Shop", Canvas, -500, -300, () => StoreViewController.Instance.PresentViewController());
		Btn("FreeGold", Canvas, -300, -300, ads.PlayIncentivizedAd);
	}
}
