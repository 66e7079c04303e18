/*
 * Runs the inventory view. Each toggle selects the category whose enum value equals its index.
 * Showing a category turns on that toggle alone and activates only the ZALVITIAInventoryList
 * children of that type. When the view opens, the stored category is applied again one frame
 * later. Buying ammo goes through an alert that pays gold and adds ammo; if the payment fails, a
 * second alert offers the Shop, shown once the first alert's frame has ended.
 */
using System.Collections;
using System.Collections.Generic;
using ORUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The inventory view: one list per ItemCategory, switched by toggleList (in enum order).
/// </summary>
public class InventoryViewController : ORUIViewController<InventoryViewController>
{
    public ItemCategory currentCategory;
    public List<Toggle> toggleList = new List<Toggle>();

    void Awake()
    {
        for (int i = 0; i < toggleList.Count; i++)
        {
            // The category is copied on each pass so each listener keeps its own value: toggle 0
            // maps to WEAPON, 1 to SKIN and 2 to ARMOR.
            ItemCategory category = (ItemCategory)i;
            toggleList[i].onValueChanged.AddListener(isOn => { if (isOn) ShowCategory(category); });
        }
    }

    protected override void OnViewControllerOpened()
    {
        base.OnViewControllerOpened();
        StartCoroutine(ShowCategoryAfterStart());
    }

    // Every list starts (fills and puts its equipped items in their slots) before the others hide.
    IEnumerator ShowCategoryAfterStart()
    {
        yield return null;
        ShowCategory(currentCategory);
    }

    void ShowCategory(ItemCategory category)
    {
        currentCategory = category;
        for (int i = 0; i < toggleList.Count; i++)
        {
            toggleList[i].isOn = i == (int)category;
        }
        // Inactive lists are included, so a hidden list can be shown again.
        foreach (ZALVITIAInventoryList list in GetComponentsInChildren<ZALVITIAInventoryList>(true))
        {
            list.gameObject.SetActive(list.listType == category);
        }
    }

    public void PromptBuyAmmo(int count, int price)
    {
        ORAlertViewController.Instance.PresentAlertView(
            (b, result) =>
            {
                // Result 1 is the "Buy" button, the second button label. Any other result cancels
                // the purchase.
                if (result != 1)
                {
                    return;
                }
                if (DataHolder.PayGold(price))
                {
                    DataHolder.ExtraAmmo += count;
                }
                else
                {
                    // After this alert has closed, as PromptUnlock does.
                    StartCoroutine(PromptNotEnoughMoney());
                }
            },
            "Would you like to buy " + count + " ammo for " + price + " Gold?",
            2,
            "Buying Ammo",
            new string[] { "No", "Buy" });
    }

    IEnumerator PromptNotEnoughMoney()
    {
        yield return new WaitForEndOfFrame();
        ORAlertViewController.Instance.PresentAlertView(
            (b, r) => { if (r == 1) { StoreViewController.Instance.PresentViewController(); } },
            "You don't have enough money to purchase this item. Play some more or visit the Shop to obtain some more money!",
            2,
            "Not enough money..",
            new string[] { "Close", "Shop" });
    }
}
