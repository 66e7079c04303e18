/*
 * Fills a tk2d scrollable area with menu item controllers for one item category and lays them out
 * in a row. Start builds the list from DataHolder's weapon, skin or armor collection, chosen by
 * listType. Each entry is instantiated from a Resources prefab, given its data and placed by
 * InsertItem, which also grows the scroll content length. UpdateList destroys and rebuilds
 * everything, and the lookups search the inventoryItems list by name or by data object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZALVITIAInventoryList : MonoBehaviour
{
    [HideInInspector]
    public tk2dUIScrollableArea m_scroller;
    public ItemCategory listType;
    private int itemCount = 0;
    public List<OREquippableMenuItemController> inventoryItems;
    private Transform m_container;
    private bool nope = false;
    public float xOffset = 0.5f;
    public float yOffset = -0.5f;

    void Awake()
    {
        m_scroller = transform.GetComponent<tk2dUIScrollableArea>();
        // Awake caches the container before Start populates the list, so InsertItem can parent
        // items under it.
        m_container = m_scroller.contentContainer.transform;
    }

    void Start()
    {
        PopulateList();
    }
		
    private void OnEnable()
    {
	}

    private void OnDisable()
    {
    }

    private void OnWeaponUpgraded(ZALVITIAInventoryItemData wpnData)
    {
        if (inventoryItems.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < inventoryItems.Count; i++)
        {
            if (inventoryItems[i].itemData.ItemName == wpnData.ItemName)
            {
                // Every item whose name matches is upgraded, not just the first one.
                inventoryItems[i].UpgradeItem(wpnData);
            }
        }
    }

    public OREquippableMenuItemController GetInventoryItemFromName(string itemFriendlyName)
    {
        // Returns the first match, or null when no item has that name.
        return inventoryItems.Find(x => x.itemData.ItemName == itemFriendlyName);
    }

    public OREquippableMenuItemController GetInventoryItemFromData(ZALVITIAInventoryItemData data)
    {
        // Compares the data objects themselves with ==, unlike the name lookup above.
        return inventoryItems.Find(x => x.itemData == data);
    }

    /// <summary>
    /// Inserts the item to list
    /// </summary>
    /// <param name="item">Item.</param>
    public void InsertItem(Transform item)
    {
        if (item == null)
        {
            Debug.LogError("cannot insert null transform to the list!");
            return;
        }

        itemCount++;
        item.transform.parent = m_container;
        // itemCount is raised first, so with the default offsets the first item sits at (0.5,
        // -0.5) and the third at (1.5, -0.5).
        item.transform.localPosition = new Vector3(xOffset * itemCount, yOffset);
        if (item.GetComponent<ZALVITIAInventoryItemController>() == true)
        {
            item.GetComponent<ZALVITIAInventoryItemController>().startingPosition = item.transform.localPosition;
        }
        var len = m_scroller.MeasureContentLength();
        // One extra xOffset is added to the measured length, leaving room past the last item.
        len += xOffset;
        m_scroller.ContentLength = len;
    }
    /// <summary>
    /// Resets the list.
    /// </summary>
    void ResetList()
    {
        foreach (Transform child in m_container.transform)
        {
            Destroy(child.gameObject);
        }
        inventoryItems.Clear();
        inventoryItems.TrimExcess();
        // Resetting the count restarts the layout at the first position for the next PopulateList.
        itemCount = 0;
    }

    /// <summary>
    /// Update the items in the list
    /// </summary>
    public void UpdateList()
    {
        ResetList();
        PopulateList();
    }

    void CreateNewItem(ORUI.IORDataContract d)
    {
        // The prefab is loaded from Resources on every call, once per item created.
        GameObject itemPrefab = Resources.Load("MenuInventoryItems/MenuInvetoryItemPrefab") as GameObject;
        var itemObj = Instantiate(itemPrefab);
        OREquippableMenuItemController item = itemObj.transform.GetComponent<OREquippableMenuItemController>();
        item.itemData = d;
        item.ControllerType = d.ItemType;
        item.SetupAppearance();
        item.m_parentList = m_scroller.contentContainer.transform;
        item.startingPosition = item.transform.localPosition;
        InsertItem(item.transform);
        item.InitController(d);
        Debug.Log(string.Format("@PopulateList found item! Name : {0} Desc.:{1} IsLocked: {2}"
            , d.ItemName, d.ItemDescription, d.IsLocked));
        inventoryItems.Add(item);
    }

    void PopulateList()
    {
        // WEAPON reads DataHolder.ORWeapons, SKIN reads ORSkinData, and any other category falls
        // through to ORArmors.
        if (listType == ItemCategory.WEAPON)
            foreach (ZALVITIAInventoryItemData d in DataHolder.ORWeapons.Values) CreateNewItem(d);
        else if (listType == ItemCategory.SKIN)
            foreach (ORItemData d in DataHolder.ORSkinData.Values) CreateNewItem(d);
        else
            foreach (ORItemData d in DataHolder.ORArmors) CreateNewItem(d);
    }
}
