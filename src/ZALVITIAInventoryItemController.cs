/*
 * Lets the player drag an inventory item with the mouse and drop it onto a slot. Activate detaches
 * the item from its parent and from any slot, and LateUpdate then pins it to the cursor each
 * frame. Deactivate casts a ray to find where it landed. A hit on a slot, or on another item
 * sitting in a slot, goes to the inventory singleton's EquipItem; any other outcome sends the item
 * gliding back to startingPosition under its old parent. The item's data is serialized after each
 * drop and whenever the component is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using ORUI;
using UnityEngine;

public class ZALVITIAInventoryItemController : MonoBehaviour , IEquippable
{
    public Color goldColor;
    public Color diamondColor;
    public bool locked;
    public ZALVITIAInventorySlot slot;
    public ZALVITIAInventoryItemData itemData;
    public bool isActive;
    private bool validContact;
    /// <summary>
    /// Parent captured by Activate before the item is unparented; ResetPosition restores it so that
    /// startingPosition, a local position, is measured in the right space.
    /// </summary>
    public Transform m_parent;
    private bool isEquipped;
    [HideInInspector]
    public Vector3 startingPosition;
    private tk2dUIItem m_UIitem;
    private tk2dSlicedSprite m_sprite;
    private tk2dSprite s_itemIcon;
    private tk2dTextMesh tm_itemName;
    private tk2dTextMesh tm_itemTier;
    private int baseUILayerDepth;
    private Ray ray;
    private RaycastHit hit;

    public bool isLocked
    {
        // Reads the lock state from itemData rather than from the locked field; the setter keeps
        // both in step.
        get { return itemData.IsLocked; }
        set
        {
            locked = value;
            itemData.IsLocked = value;
        }
    }

    public ItemCategory itemType
    {
        get { return itemData.ItemType; }
        set { itemData.ItemType = value; }
    }

    public GameObject itemModel { get; set; }

    public ZALVITIAInventorySlot currentSlot
    {
        get { return slot; }
        set { slot = value; }
    }

    /// <summary>
    /// Resets the position.
    /// </summary>
    public void ResetPosition()
    {
        Debug.Log("Resetting position ");
        if (m_parent != null)
        {
            Debug.Log("INSIDE!");
            transform.parent = m_parent;
        }
        if (currentSlot != null)
        {
            currentSlot = null;
        }
        // Stopping running coroutines first keeps an earlier glide toward a slot from fighting
        // this one.
        StopAllCoroutines();
        // Moves in local space at speed 16 because startingPosition is local to the restored
        // parent.
        StartCoroutine(SmoothMoveToPosition(startingPosition, 16, true));
    }

    void Start()
    {
        m_UIitem = transform.GetComponent<tk2dUIItem>();
        // Routes the UI item's messages to the inventory singleton, which must already exist when
        // Start runs.
        m_UIitem.sendMessageTarget = ZALVITIAInventory.Instance.gameObject;
    }

    public void SetupAppearance()
    {
        m_sprite = transform.GetComponent<tk2dSlicedSprite>();
        baseUILayerDepth = m_sprite.SortingOrder;
        // Requires child objects named text_name and sprite_itemIcon; a missing child makes Find
        // return null and the GetComponent call throw.
        tm_itemName = transform.Find("text_name").GetComponent<tk2dTextMesh>();
        s_itemIcon = transform.Find("sprite_itemIcon").GetComponent<tk2dSprite>();

        // The icon is looked up by itemData.rawname, so the sprite collection must hold a sprite
        // with that name.
        s_itemIcon.SetSprite(itemData.rawname);
    }

    public void UpgradeItem(ZALVITIAInventoryItemData data)
    {
        itemData = data;
        SetupAppearance();
    }

    /// <summary>
    /// Activate this instance.
    /// </summary>
    public void Activate()
    {
        isActive = true;
            
        if (slot != null)
        {
            // Picking an item up frees the slot it sat in before the drag starts.
            slot.Unequip();
        }
        if (transform.parent != null)
        {
            m_parent = transform.parent;
            transform.parent = null;
        }
        Debug.Log("Activated inventory item");
    }

    private void OnDisable()
    {
        // Saves the item's data whenever the object is disabled, so itemData must be set by then.
        itemData.Serialize();
    }

    /// <summary>
    /// Deactivate this instance.
    /// </summary>
    public void Deactivate()
    {
        isActive = false;

        ray = new Ray(transform.position, transform.forward);
        Debug.DrawRay(ray.origin, ray.direction, Color.blue, 10);
        // Casts up to 25 units along the item's forward axis with layer mask 256; a miss counts as
        // no valid contact.
        if (Physics.Raycast(ray, out hit, 25, 256))
        {
            if (hit.collider.tag != "inventorySlot")
            {
                validContact = false;
                Debug.Log("001 - Deactivated Inventory item - no valid contact found!");
                if (hit.collider.tag == "inventoryItem")
                {
                    // Dropping onto another item targets that item's slot, if it has one, so the
                    // equip call can act as a swap.
                    slot = hit.transform.GetComponent<ZALVITIAInventoryItemController>().currentSlot;
                    if (slot != null)
                    {
                        validContact = true;
                    }
                    else
                    {
                        validContact = false;
                    }
                    Debug.Log("001 - Deactivated Inventory item another inventory item found initating switch! Validcontact : " + validContact);
                }
            }
            else
            {
                slot = hit.transform.GetComponent<ZALVITIAInventorySlot>();
                validContact = true;
                Debug.Log("Deactivated Inventory item - valid contact found! , Slot name is : " + slot.name);
            }
        }
        else
        {
            validContact = false;
            Debug.Log("002 - Deactivated Inventory item - no valid contact found!");
        }
        if (validContact == false)
        {
            ResetPosition();
            Debug.Log("Deactivated Inventory item - no valid contact found, resetting" +
                      " item position and parenslot");
            // -1 marks the data as placed in no slot before it is saved.
            itemData.ParentSlotIndex = -1;
            itemData.Serialize();
        }
        else
        {
            if (slot!=null)
            {
                Debug.Log("slot: " + slot);
                // The inventory decides whether this item may go in that slot; only on success
                // does the item glide to the slot's world position at speed 8.
                if (ZALVITIAInventory.Instance.EquipItem(this, slot))
                {
                    isEquipped = true;
                    StopAllCoroutines();
                    StartCoroutine(SmoothMoveToPosition(slot.transform.position + new Vector3(0, 0, 0), 8, false));
                    itemData.Serialize();
                    Debug.Log("Deactivated Inventory item valid slot found and equipped item");
                }
                else
                {
                    slot = null;
                    ResetPosition();
                    itemData.ParentSlotIndex = -1;
                    itemData.Serialize();
                    Debug.Log("Deactivated Inventory item valid slot not found resetting item position");
                }
            }
        }
        Debug.Log("Deactivated inventory item");
    }
    // Update is called once per frame
    void LateUpdate()
    {
        if (isActive)
        {
            MoveItem();
        }
    }

    /// <summary>
    /// Smooths the move to position.
    /// </summary>
    /// <returns>The move to position.</returns>
    /// <param name="destination">Destination.</param>
    /// <param name="speed">Speed.</param>
    IEnumerator SmoothMoveToPosition(Vector3 destination , float speed,bool uselocalPosition)
    {
        // Each frame covers deltaTime*speed of the remaining gap: at 60
        // fps and 16, about 0.27. It stops within 0.01. If the product reaches 1, Lerp snaps
        // straight to the target.
        while (Vector3.Distance(uselocalPosition ? transform.localPosition : transform.position, destination) > 0.01f)
        {
            yield return null;
            if (uselocalPosition)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, destination, Time.deltaTime*speed);
            }
            else
            {
                transform.position = Vector3.Lerp(transform.position, destination, Time.deltaTime * speed);
            }
        }
    }
    /// <summary>
    /// Moves the item.
    /// </summary>
    void MoveItem()
    {
        // The world point is cut to a Vector2 and z is forced to -1, keeping the dragged item at a
        // fixed depth whatever the camera distance.
        Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        this.gameObject.transform.position = new Vector3(mousePosition.x, mousePosition.y, -1);
    }
}
