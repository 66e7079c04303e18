/*
 * Holds one shop item's stats and state. Unlock clears IsLocked and keeps that state: a skin
 * becomes a PlayerPrefs flag, and any other item saves itself as JSON named after ItemName under
 * persistentDataPath/MenuInventoryItems/ORArmors.
 */
using Newtonsoft.Json;
using ORUI;
using UnityEngine;

/// <summary>
/// Data of a skin or an armor.
/// </summary>
public class ORItemData : IORDataContract
{
    public string ItemName { get; set; }
    public string ItemDescription { get; set; }
    public ItemCategory ItemType { get; set; }
    public int Price { get; set; }
    public bool IsLocked { get; set; }
    public bool IsEquipped { get; set; }
    public int HealthBonus { get; set; }
    public int ArmorBonus { get; set; }
    public float DamageBonus { get; set; }
    public int ParentSlotIndex { get; set; } = -1;
    public string spriteRelativePath;
    public string optionalID;

    /// <summary>
    /// Keeps the sprite out of the saved JSON; only its path is written.
    /// </summary>
    [JsonIgnore]
    public Sprite itemSprite
    {
        // Loaded again on every read and not cached; null when no sprite is at spriteRelativePath.
        get { return Resources.Load<Sprite>(spriteRelativePath); }
    }

    public void Serialize()
    {
        new ORJsonSerializer<ORItemData>().SerializeData(ItemName, "MenuInventoryItems/ORArmors", this, false, true, false);
    }

    public void Unlock()
    {
        IsLocked = false;
        // Skins need optionalID set, because Split on null throws; "Knight_250" gives the key
        // "Knight".
        if (ItemType == ItemCategory.SKIN)
        {
            // The skin shop's key: the texture name without its "_Price" part.
            PlayerPrefs.SetInt(optionalID.Split('_')[0], 1);
            PlayerPrefs.Save();
        }
        else
        {
            Serialize();
        }
    }
}
