/*
 * Holds one inventory item's stats and persists them as JSON. The data can be filled field by
 * field, or read from a JSON file under the project's Resources folder. In that case the file is
 * deserialized into a temporary instance whose values are copied across. rawname is the key the
 * item controller uses to pick the icon sprite, and it comes from the file name or from the item
 * name and tier. Serialize writes the instance out through ORJsonSerializer, keyed by ItemName;
 * Unlock and the item controller call it after changing state.
 */
using System;
using Newtonsoft.Json;
using ORUI;
using UnityEngine;

/// <summary>
/// ZALVITIA inventory item data
/// </summary>
public class ZALVITIAInventoryItemData : IORDataContract
{
    
    // base constructor
    public ZALVITIAInventoryItemData()
    {

    }
    
    // constructor using json serialized file
    public ZALVITIAInventoryItemData(string fileName)
    {
        // ReadAllText throws if the file is missing; only an empty file reaches the warning below,
        // and it leaves every field at its default.
        string json = System.IO.File.ReadAllText(Application.dataPath + "/Resources/" + fileName);
        if (string.IsNullOrEmpty(json))
        {
            Debug.LogWarning("ZALVITIAInventoryItemData fileName is not valid for constructor");
            return;
        }

        Debug.Log("JSON : " + json);
        ZALVITIAInventoryItemData data = JsonConvert.DeserializeObject<ZALVITIAInventoryItemData>(json);

        itemName = data.itemName;
        this.isLocked = data.isLocked;
        this.healthBonus = data.healthBonus;
        this.armorBonus = data.armorBonus;
        this.damageBonus = data.damageBonus;
        this.model = data.model;
        this.price = data.price;
        this.itemIcon = data.itemIcon;
        this.itemDescription = data.itemDescription;
        this.itemType = data.itemType;
        parentSlotIndex = data.parentSlotIndex;
        this.tier = data.tier;
        // For example, the file sword_tier2.json gives the rawname sword_tier2.
        rawname = fileName.Replace(".json", string.Empty);
    }
  
    public ZALVITIAInventoryItemData(string itemName, bool isLocked, int healthBonus, int armorBonus, float damageBonus, GameObject model, int price, Texture2D itemIcon
        , string itemDescription,ItemCategory itemType, int parentSlot, int tier)
    {
        this.itemName = itemName;
        this.isLocked = isLocked;
        this.healthBonus = healthBonus;
        this.armorBonus = armorBonus;
        this.damageBonus = damageBonus;
        this.model = model;
        this.price = price;
        this.itemIcon = itemIcon;
        this.itemDescription = itemDescription;
        this.itemType = itemType;
        parentSlotIndex = parentSlot;
        this.tier = tier;
        // For example, the item name Sword with tier 2 gives sword_tier2, the same rawname the
        // file sword_tier2.json would give.
        rawname = itemName.ToLower() + "_tier" + tier;
    }

    public string DamageInfo;
    private string itemName;
    private ItemCategory itemType;
    private bool isLocked;
    private int healthBonus;
    private int armorBonus;
    private float damageBonus;
    private GameObject model;
    private int price;
    private Texture2D itemIcon;
    private string itemDescription;
    /// <summary>
    /// JsonProperty makes Newtonsoft.Json include this private field when reading or writing.
    /// </summary>
    [JsonProperty]
    private int tier;
    /// <summary>
    /// Set to -1 by the item controller when a dropped item lands in no slot.
    /// </summary>
    private int parentSlotIndex;
    private bool isEquipped;
    public string rawname;
    public ItemCategory ItemType
    {
        get
        {
            return itemType;
        }
        set
        {
            itemType = value;
        }
    }

    public string ItemName
    {
        get
        {
            return itemName;
        }
        set
        {
            itemName = value;
        }
    }

    public string ItemDescription
    {
        get
        {
            return itemDescription;
        }
        set
        {
            itemDescription = value;
        }
    }

    public int Price
    {
        get
        {
            return price;
        }
        set
        {
            price = value;
        }
    }

    public bool IsLocked {
        get { return isLocked; }
        set { isLocked = value; }
    }

    public bool IsEquipped {
        get { return isEquipped; }
        set { isEquipped = value; }
    }

    public int HealthBonus
    {
        get { return healthBonus; }
        set { healthBonus = value; }
    }

    public int ArmorBonus
    {
        get { return armorBonus; }
        set { armorBonus = value; }
    }

    public float DamageBonus
    {
        get { return damageBonus; }
        set { damageBonus = value; }
    }

    public int ParentSlotIndex
    {
        get { return parentSlotIndex; }
        set { parentSlotIndex = value; }
    }


    /// <summary>
    /// Serialize to json format
    /// </summary>
    public void Serialize()
    {
        var serializer = new ORJsonSerializer<ZALVITIAInventoryItemData>();
        // Writes under the item's name in MenuInventoryItems/ORWeapons, whatever the item's
        // category.
        serializer.SerializeData(ItemName, "MenuInventoryItems/ORWeapons", this, false, true, false);
    }

    public void Unlock()
    {
        // Writes the field directly and saves at once, so the unlocked state persists.
        isLocked = false;
        Serialize();
    }
}
