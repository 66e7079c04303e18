// Menu part of the store and the rewarded ad: the IAP and ad managers exist from the start (as the
// first scene holds them), the Shop button opens the store view, FreeGold plays the rewarded ad.
public static partial class Scenes
{
	static partial void MenuStore()
	{
		_ = IAPManager.Instance;
		AdManager ads = AdManager.Instance;
		Btn("Shop", Canvas, -500, -300, () => StoreViewController.Instance.PresentViewController());
		Btn("FreeGold", Canvas, -300, -300, ads.PlayIncentivizedAd);
	}
}
