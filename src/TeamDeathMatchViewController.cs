/*
 * Exposes OpenShop, which presents the store view controller's shared instance.
 */
using ORUI;
using UnityEngine;

public class TeamDeathMatchViewController : ORUIViewController<TeamDeathMatchViewController> {

	public void OpenShop() {
		StoreViewController.Instance.PresentViewController();
	}
}
