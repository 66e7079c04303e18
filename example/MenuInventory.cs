// Menu part of the inventory: the Inventory button opens the view; "weaponsContainer" (found by
// its tag) holds one model per weapon rawname, shown when that weapon is equipped.
using UnityEngine;

public static partial class Scenes
{
	static partial void MenuInventory()
	{
		Btn("Inventory", Canvas, -100, -300, () => InventoryViewController.Instance.PresentViewController());
		Transform models = Obj("weaponsContainer", MenuObject.transform).transform;
		models.gameObject.tag = "weaponsContainer";
		foreach (ZALVITIAInventoryItemData w in DataHolder.ORWeapons.Values) Obj(w.rawname, models).SetActive(false);
	}
}
