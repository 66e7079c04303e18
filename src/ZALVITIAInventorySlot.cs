/*
 * A slot takes an item only when unlocked and of its category, links the item back to itself, and
 * raises an event on equip and unequip.
 */
using System;
using UnityEngine;

/// <summary>
/// An equipment slot that holds one item of its slotType.
/// </summary>
public class ZALVITIAInventorySlot : MonoBehaviour
{
    public ItemCategory slotType;
    public bool isLocked;
    public IEquippable currentItem;

    public event Action<IEquippable> OnSlotEquippedItem;
    public event Action<IEquippable> OnSlotUnequippedItem;

    public bool isEmpty
    {
        get { return currentItem == null; }
    }

    public bool Equip(IEquippable item)
    {
        if (isLocked || item.itemType != slotType)
        {
            return false;
        }
        // An item already held is replaced without its unequip event.
        currentItem = item;
        item.currentSlot = this;
        if (OnSlotEquippedItem != null)
        {
            OnSlotEquippedItem(item);
        }
        return true;
    }

    public void Unequip()
    {
        IEquippable item = currentItem;
        if (item == null)
        {
            return;
        }
        // Cleared before the reset and listeners run, so they see the slot empty.
        currentItem = null;
        item.ResetPosition();
        if (OnSlotUnequippedItem != null)
        {
            OnSlotUnequippedItem(item);
        }
    }
}
