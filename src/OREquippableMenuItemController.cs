/*
 * Drives one draggable inventory list entry that can be dropped onto equipment slots.
 * InitController fills the labels and icons from a data contract and, when the data carries a slot
 * index above -1, equips the entry into that slot of ZALVITIAInventory. Activate starts a drag: it
 * unequips the current slot and reparents the entry under the inventory view, and LateUpdate then
 * moves it with the pointer. DeActivate raycasts the UI under the pointer, equips into a slot
 * tagged "inventorySlot" or sends the entry back to its list through ResetPosition. Locked entries
 * ignore dragging; PromptUnlock offers to buy them with gold.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ORUI;

public class OREquippableMenuItemController : MonoBehaviour, IEquippable, IORListController
{
    public ItemCategory ControllerType;
    /// <summary>
    /// True between Activate and DeActivate; while set, LateUpdate moves the entry with the
    /// pointer.
    /// </summary>
    public bool isContollerActive;
    [HideInInspector]
    public Vector3 startingPosition;
	public IORDataContract itemData;
	/// <summary>
	/// When false, Activate and DeActivate return at once, so the entry cannot be dragged.
	/// </summary>
	public bool isControllerEnabled = true;
	/// <summary>
	/// Slot this entry sits in, or null while it is in the list; the currentSlot property reads and
	/// writes this same field.
	/// </summary>
	public ZALVITIAInventorySlot parentSlot;
	[HideInInspector]
	public Transform m_parentList;
	private RectTransform _m_rt;
	private bool _isLocked;

	public Text nameLabel;
	public Text dmgLabel;
	public Text statLabel;
	public Text priceLabel;
    public Image lockedSprite;
    public ORIconGenerator iconGenerator;
    public GameObject unlockButton;
	public GameObject fullLayout;
	public GameObject minimizedLayout;
	public Image weaponIcon;
	public Image weaponIconMin;
	public Image backgroundElement;
	public Text isEquippedLabel;

	private Ray ray;
	private RaycastHit hit;
	private bool isEquipped;

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void SetParentSlotIndex(int newIndex)
    {
        itemData.ParentSlotIndex = newIndex;
    }
    #region Interfaces
    #region IListController
    public ItemCategory GetControllerType()
    {
        return ControllerType;
    }

	/// <summary>
	/// Fetches the RectTransform once and caches it for JumpToSlot and MoveItem.
	/// </summary>
	private RectTransform m_rt
	{
		get
		{
			if(_m_rt == null)
			{
				_m_rt= GetComponent<RectTransform>();
			}
			return _m_rt;
		}
	}
    #endregion

    #region ItemController

    /// <summary>
    /// The setter does nothing while itemData is null, so it only takes effect after InitController
    /// has stored a contract.
    /// </summary>
    public int parentSlotIndex
    {
        get
        {
            return itemData.ParentSlotIndex;
        }
        set
        {
            if(itemData != null)
                itemData.ParentSlotIndex = value;
        }
    }
    public bool isLocked
    {
        get
        {
            return _isLocked;
        }
        set
        {
            _isLocked = value;
        }
    }
    public ItemCategory itemType
    {
        get
        {
            return GetControllerType();
        }
    }

    public GameObject itemModel { get; set; }

	public ZALVITIAInventorySlot currentSlot
	{
		get
		{
			return parentSlot;
		}
		set
		{
			parentSlot = value;
		}
	}
    /// <summary>
    /// Returns the entry to its list in full layout and clears its slot and index, so it counts as
    /// not equipped.
    /// </summary>
    public void ResetPosition()
    {
        Debug.Log("Resetting position of item :" + itemData.ItemName);
		SetLayoutToMinimized(false);
        if (m_parentList != null)
        {
            Debug.Log("INSIDE!");
            transform.parent = m_parentList;
        }
        if (currentSlot != null)
        {
			currentSlot = null;
        }
		parentSlot = null;
        // -1 means not equipped; InitController only equips when the index is above -1.
        parentSlotIndex = -1;
        // Puts the entry first among its siblings in the list.
        transform.SetAsFirstSibling();
		if(isEquippedLabel != null)
			isEquippedLabel.enabled = false;
    }

    public void InitController(IORDataContract data)
    {
		if(isEquippedLabel != null)
			isEquippedLabel.enabled = false;

    	//Update controller information

		// Set text about stats
    	nameLabel.text = data.ItemName;
    	// Weapons overwrite this with DamageInfo just below.
    	dmgLabel.text = data.DamageBonus.ToString();
	    priceLabel.text = data.Price.ToString();
			
		if(data.ItemType == ItemCategory.WEAPON)
		{
			dmgLabel.text = ((ZALVITIAInventoryItemData)data).DamageInfo;
		}

		// Skins have no stat line, so statLabel keeps its previous text.
		if(data.ItemType != ItemCategory.SKIN)
			statLabel.text = string.Format(
				"<color=#C61010FF>HP: +{0}</color><color=#790087FF> DMG: +{1}</color> <color=#413CD3FF>ARM: +{2}</color>",
				data.HealthBonus, data.DamageBonus, data.ArmorBonus
				);

		lockedSprite.gameObject.SetActive(data.IsLocked);
        unlockButton.SetActive(data.IsLocked);
        isLocked = data.IsLocked;
        parentSlotIndex = data.ParentSlotIndex;
        // From here on, parentSlotIndex reads this contract's ParentSlotIndex.
        itemData = data;
		// A locked entry's background takes no raycasts.
		backgroundElement.raycastTarget = !isLocked;

		if(iconGenerator != null)
		{
			// Requires the contract to be an ORItemData.
			iconGenerator.GenerateIcon(((ORItemData)itemData).itemSprite.texture);
		}
		if(itemData.ItemType == ItemCategory.WEAPON)
		{
			string RawName = ((ZALVITIAInventoryItemData)itemData).rawname;
			// Loads a texture named by the weapon's rawname from Resources; the sprite covers the
			// whole texture with a centred pivot.
			Texture2D tex = Resources.Load("ORWeaponIcons/"+RawName) as Texture2D;
			Sprite sprite = Sprite.Create(tex, new Rect(0,0,tex.width,tex.height), Vector2.one * 0.5f);
			weaponIcon.sprite = sprite;
			weaponIconMin.sprite = sprite;
		}
		
		// Set layout variables
		SetLayoutToMinimized(false);

       // The index picks from equipmentSlots, so index 2 is the third slot. If Equip returns
       // false, the entry stays in the list in full layout.
       if (parentSlotIndex > -1)
       {        
           parentSlot = ZALVITIAInventory.Instance.equipmentSlots[parentSlotIndex];
            currentSlot = parentSlot;
            if (parentSlot.Equip(this))
            {
            	JumpToSlot(parentSlot);
				SetLayoutToMinimized(true);
				if(isEquippedLabel != null)
					isEquippedLabel.enabled = true;
            }
       }
    }

	/// <summary>
	/// Exactly one of the two layouts is active: the minimized one in a slot or while dragged, the
	/// full one in the list.
	/// </summary>
	private void SetLayoutToMinimized(bool minimize)
	{
		minimizedLayout.SetActive(minimize);
		fullLayout.SetActive(!minimize);
	}

    /// <summary>
    /// Refreshes only the lock icon, damage and name; UpgradeItem calls it after swapping in new
    /// data.
    /// </summary>
    public void SetupAppearance()
    {
        lockedSprite.gameObject.SetActive(isLocked);
        dmgLabel.text = itemData.DamageBonus.ToString();
        nameLabel.text = itemData.ItemName;
    }

    public void UpgradeItem(ZALVITIAInventoryItemData data)
    {
        itemData = data;
        SetupAppearance();
    }
	/// <summary>
	/// Runs the action at the end of the frame, after the caller has returned.
	/// </summary>
	IEnumerator wait(Action del)
	{
		yield return new WaitForEndOfFrame();
		if(del!=null)
			del();
		del = null;
	}

    /// <summary>
    /// The callback's result is the index of the pressed button, so 1 is "Unlock".
    /// </summary>
    public void PromptUnlock()
    {
        ORUI.ORSingletonBase<ORUI.ORAlertViewController>.Instance.PresentAlertView(
            (b, result) =>
            {
                if (result == 1)
                {
                    if (DataHolder.PayGold(itemData.Price))
                    {
                        itemData.Unlock();
                        ORSingletonBase<ORICloudManager>.Instance.RegisterUnlockedItemForSync(itemData);
						if(itemData.ItemType == ItemCategory.WEAPON)
							DataHolder.WeaponsUnlocked++;
						else if (itemData.ItemType == ItemCategory.SKIN)
							DataHolder.SkinsUnlocked++;
                        // Re-running InitController rereads IsLocked, which hides the lock sprite
                        // and unlock button.
                        InitController(itemData);
						backgroundElement.raycastTarget = true;
                    }
                    else
                    {
                        Action warningAction = () =>
                        {
                         	// In this second alert, result 1 is "Shop", which presents the store.
                         	ORUI.ORSingletonBase<ORUI.ORAlertViewController>.Instance.PresentAlertView(
						    	(b_, r_) => { if(r_ == 1) { ORUI.ORSingletonBase<StoreViewController>.Instance.PresentViewController(); } },
						    	"You don't have enough money to purchase this item. Play some more or visit the Shop to obtain some more money!",
						    	2,
                                "Not enough money..",
						    	new string[] { "Close", "Shop" });};
						    // Deferred so the warning alert opens after the unlock alert's
						    // callback has finished.
						    StartCoroutine(wait(warningAction));
                    }
                }
            },
            "This " + ControllerType.ToString().ToLower() + " is locked! Would you like to unlock it for " + priceLabel.text + " Gold? ",
            2,
            "Unlocking Item",
            new string[] { "No", "Unlock" });
    }

    /// <summary>
    /// Starts a drag. Disabled or locked entries are ignored.
    /// </summary>
    public void Activate()
    {
        if (!isControllerEnabled)
        {
            return;
        }

        if (isLocked)
        {
            return;
        }
        isContollerActive = true;
        if (parentSlot != null)
        {
            parentSlot.Unequip();
            // toggleList is indexed by the category's integer value. Switching the toggle shows
            // the item's own category.
            if (ORSingletonBase<InventoryViewController>.Instance.currentCategory != itemData.ItemType)
            {
                ORSingletonBase<InventoryViewController>.Instance.toggleList[(int)itemData.ItemType].isOn = true;
            }
        }
		SetLayoutToMinimized(true);
		if(transform.parent != null)
			transform.SetParent(ORSingletonBase<InventoryViewController>.Instance.transform, false);
		Debug.Log ("Activated inventory item");
    }
    /// <summary>
    /// Centres the entry in the slot: pivot and anchors at (0.5, 0.5) and anchored position zero.
    /// </summary>
    public void JumpToSlot(ZALVITIAInventorySlot slot)
    {
    	SetLayoutToMinimized(true);
		transform.SetParent(slot.transform, false);
		m_rt.SetPivotAndAnchors(Vector2.one/2f);
		m_rt.anchoredPosition = Vector2.zero;
		// Callers pass currentSlot, so this keeps parentSlot equal to the slot just equipped.
		parentSlot = currentSlot;
		if(isEquippedLabel != null)
			isEquippedLabel.enabled = true;
    }

    /// <summary>
    /// Ends a drag by resolving what lies under the pointer.
    /// </summary>
    public void DeActivate()
    {
        if (isLocked)
        {
            return;
        }
        if(!isControllerEnabled)
		{
			return;
		}
        bool validSelection = false;
        isContollerActive = false;
      	
		// Raycasts all UI raycasters at the mouse position. The first result tagged
		// "inventorySlot" becomes currentSlot.
		PointerEventData ped = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
		ped.position = Input.mousePosition;

		List<RaycastResult> results = new List<RaycastResult>();
		UnityEngine.EventSystems.EventSystem.current.RaycastAll(ped, results);

		if (results.Count > 0)
		{
			for (int k = 0; k < results.Count; k++)
			{
				if (results[k].gameObject.tag == "inventorySlot")
				{   
					print("UI hit found : " + results[k].gameObject.name);
					validSelection = true;
					currentSlot = results[k].gameObject.GetComponent<ZALVITIAInventorySlot>();
					break;
				}
			}
		}


        if (validSelection)
        {
			Debug.Log("validcontact");
			Debug.Log("slot :" + currentSlot.name);
			if (currentSlot == null) { Debug.LogWarning ("no slot found changing validation to false."); validSelection = false; return; }
			// An empty slot is equipped directly. An occupied slot is first unequipped, then
			// equipped. If Equip fails in either case, the entry goes back to its list.
			if (currentSlot.isEmpty)
			    {
				if (currentSlot.Equip (this)) {
					JumpToSlot (currentSlot);
				} else {
					ResetPosition ();
				}
			} else {
				currentSlot.Unequip ();
				if (currentSlot.Equip (this)) {
					JumpToSlot (currentSlot);
				} else {
					ResetPosition ();
				}
			}
        }
		else
		{
			// Dropping anywhere other than a slot returns the entry to its list.
			ResetPosition();
		}
    }

    /// <summary>
    /// This Function is used to move an object smoothly to a transform At a speed defined by parts of the Distance remaining..........
    /// </summary>
    /// <param name="destination">the destination of the object</param>
    /// <param name="speed">the speed defined by percentage</param>
    /// <param name="uselocalPosition">Use Local position (for objects with parenting)</param>
    /// <returns></returns>
    private IEnumerator SmoothMoveToPosition(Vector3 destination, float speed, bool uselocalPosition)
    {

        // Each frame closes the fraction deltaTime * speed of the remaining gap; for example,
        // speed 10 at 60 fps moves about 0.17 of it. The loop stops within 0.01 units.
        while (Vector3.Distance(this.transform.position, destination) > 0.01f)
        {
            // waits a frame
            yield return null;
            if (uselocalPosition)
            {
                this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, destination, Time.deltaTime * speed);
            }
            else
            {
                this.transform.position = Vector3.Lerp(this.transform.position, destination, Time.deltaTime * speed);
            }
        }
    }
	/// <summary>
	/// Runs after Update each frame, so the dragged entry uses that frame's pointer position.
	/// </summary>
	private void LateUpdate()
    {
        if(isContollerActive)
        {
            MoveItem();
        }
    }
    /// <summary>
    /// This Function is used to Move the item along with the Mouse Pointer As long as the mouse Button is hold down
    /// </summary>
    private void MoveItem()
    {
        // Converts the mouse's screen point into a local point in the inventory canvas rect,
        // through the canvas's world camera. It then transforms that point back to world space, so
        // the entry's centre follows the pointer.
        Vector2 localPoint;
		Canvas c = ORSingletonBase<InventoryViewController>.Instance.GetComponent<Canvas>();
		RectTransformUtility.ScreenPointToLocalPointInRectangle(c.transform as RectTransform, Input.mousePosition, c.worldCamera, out localPoint);
		m_rt.position =c.transform.TransformPoint(localPoint);
   
    }
    #endregion//ItemController
    #endregion//Interfaces
}
