/*
 * Runs an equipment screen. Equipment slots raise equipped and unequipped events, and this
 * component records those items in a list. From that list it sums health, armor and damage bonuses
 * into DataHolder and saves the weapon, skin or armor choices. Weapon models are collected on
 * enable from every object tagged weaponsContainer and grouped by child name, so showing a weapon
 * activates every model with that name. Item lists lock their scrolling while an item is held and
 * unlock it on release. OnEnable must run before ShowWeapon, because it builds the model
 * dictionary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class ZALVITIAInventory : MonoBehaviour
{
    /// <summary>
    /// A slot's position in this list is the index passed to DataHolder.SetWeapon and stored as
    /// ParentSlotIndex, so reordering the list changes the saved slot numbers.
    /// </summary>
    public List<ZALVITIAInventorySlot> equipmentSlots = new List<ZALVITIAInventorySlot>();
    public List<ZALVITIAInventoryList> itemLists = new List<ZALVITIAInventoryList>();
    /// <summary>
    /// Replaced on every OnEnable by ParseWeaponModels. Each key is a child object's name, and its
    /// value holds every child with that name across all containers.
    /// </summary>
    public Dictionary<string, List<GameObject>> weaponRenderers = new Dictionary<string, List<GameObject>>();
    public Transform[] weaponModels;

    private GameObject[] weaponsContainers;
    private List<IEquippable> equippedItems = new List<IEquippable>();
    public GameObject inventoryTutorial;
    public string defaultWeaponName="Axe";

    /// <summary>
    /// The item currently held by the pointer, and scrolling stays disabled while it is set.
    /// ActivateItem and HandleInputs only fill it when it is null, so later presses reuse the same
    /// item until DeactivateItem or a mouse release clears it.
    /// </summary>
    private ZALVITIAInventoryItemController activeItem;
    private Ray ray;
    private RaycastHit hit;
    private bool validContact = false;

    private Camera m_camera;
    #region Instance
    private static ZALVITIAInventory _instance;
    /// <summary>
    /// Looks the component up in the scene on first access, and again whenever the cached reference
    /// compares to null. It returns null when the scene has none.
    /// </summary>
    public static ZALVITIAInventory Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<ZALVITIAInventory>();

            return _instance;
        }
    }
    #endregion

    /// <summary>
    /// Reads only the direct children of each tagged container into two parallel lists, then groups
    /// them by name. Example: two containers that each hold children named Axe and Sword give two
    /// keys, each mapped to two objects.
    /// </summary>
    Dictionary<string, List<GameObject>> ParseWeaponModels()
    {
        this.weaponsContainers = GameObject.FindGameObjectsWithTag("weaponsContainer");
        List<string> temp_keys = new List<string>();
        List<GameObject> temp_gameobjects = new List<GameObject>();
        for (int j = 0; j < weaponsContainers.Length; j++)
        {

            for (int i = 0; i < weaponsContainers[j].transform.childCount; i++)
            {
                string modelName = weaponsContainers[j].transform.GetChild(i).name;
                temp_gameobjects.Add(weaponsContainers[j].transform.GetChild(i).gameObject);
                temp_keys.Add(modelName);

            }
        }
        Dictionary<string, List<GameObject>> results = new Dictionary<string, List<GameObject>>();

        for (int i = 0; i < temp_keys.Count; i++)
        {
            if (!results.ContainsKey(temp_keys[i]))
            {
                results.Add(temp_keys[i], new List<GameObject>());
            }
            results[temp_keys[i]].Add(temp_gameobjects[i]);
        }
        Debug.Log("temp length: " + temp_gameobjects.Count);
        return results;
    }

    /// <summary>
    /// Replaces the static skins list with every Texture2D under the Resources folder Skins. The
    /// tutorial opens only when DataHolder.isFirstRun is set and the static helpShowed flag is
    /// still false, so it opens once for all instances.
    /// </summary>
    void Start()
    {
        skins = new List<Texture2D>();
        skins.AddRange(Resources.LoadAll<Texture2D>("Skins"));
        if(DataHolder.isFirstRun && !helpShowed){
            TurnHelpOn();
            helpShowed=true;
        }
    }
    
    /// <summary>
    /// Parsing comes before HideWeapons so the hide acts on the objects just found. Each
    /// subscription made here is removed in OnDisable, so re-enabling does not deliver an event
    /// twice.
    /// </summary>
    void OnEnable()
    {
        weaponRenderers = ParseWeaponModels();
        HideWeapons();
        for (int i = 0; i < equipmentSlots.Count; i++)
        {
            equipmentSlots[i].OnSlotEquippedItem += RegisterEquippedItem;
            equipmentSlots[i].OnSlotUnequippedItem += UnRegisterEquippedItem;
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < equipmentSlots.Count; i++)
        {
            equipmentSlots[i].OnSlotEquippedItem -= RegisterEquippedItem;
            equipmentSlots[i].OnSlotUnequippedItem -= UnRegisterEquippedItem;
        }
    }

    /// <summary>
    /// Items that are not registered are ignored. Stats are recomputed from the remaining items
    /// before SaveEquipped runs. ParentSlotIndex is already -1 at that point, and for a weapon
    /// SaveEquipped removes the name from DataHolder and serializes it.
    /// </summary>
    void UnRegisterEquippedItem(IEquippable obj)
    {
        if (equippedItems.Contains(obj))
        {
            Debug.LogWarning("Unregistered equipped item : " + obj.itemType);
            equippedItems.Remove(obj);
            equippedItems.TrimExcess();
            ((OREquippableMenuItemController)obj).itemData.ParentSlotIndex = -1;
            Debug.LogWarning("list size: " + equippedItems.Count);
            RefreshItemStats();
           
            HideWeapons();
            SaveEquipped(obj, false);
            
            // Everything was just hidden. The first remaining weapon that still has a slot is shown,
            // with no second hide. If there is none, no model shows.
            IEquippable tempNextItem = equippedItems.Find(x => x.itemType == ItemCategory.WEAPON && x.currentSlot != null);
            if (tempNextItem != null)
            {
                ShowWeapon(((ZALVITIAInventoryItemData)((OREquippableMenuItemController)tempNextItem).itemData).rawname, true);
            }
        }
    }

    /// <summary>
    /// Checks every slot instead of stopping at the first match, so each slot holding this item is
    /// unequipped.
    /// </summary>
    public void UnequipItem(ZALVITIAInventoryItemController item)
    {
        for(var i = 0; i < equipmentSlots.Count; ++i)
        {
            if(equipmentSlots[i].currentItem == item)
            {
                equipmentSlots[i].Unequip();
            }
        }
    }

	public void TurnHelpOn(){
		if (inventoryTutorial != null) {
			inventoryTutorial.SetActive(true);
		}
	}

	public void TurnHelpOff(){
		if (inventoryTutorial != null) {
			inventoryTutorial.SetActive(false);
		}
	}

    /// <summary>
    /// Takes the first slot in list order that is both empty and unlocked. It returns false when
    /// every slot is either filled or locked.
    /// </summary>
    public bool EquipItem(OREquippableMenuItemController item)
    {
        ZALVITIAInventorySlot tempSlot = equipmentSlots.Find(x => x.isEmpty == true && x.isLocked == false);

        if (tempSlot != null)
        {
            EquipItem(item, tempSlot);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Rejects locked slots and slots not in equipmentSlots. The item is parented under the slot
    /// with a zero local position, so it sits exactly on the slot. The weapon is recorded only if
    /// its rawname is not already selected, with the slot's list index as its position.
    /// </summary>
    public bool EquipItem(ZALVITIAInventoryItemController item, ZALVITIAInventorySlot slot)
    {
        if (slot.isLocked || !equipmentSlots.Contains(slot))
        {
            return false;
        }

        if (slot.isEmpty == false)
        {
            equipmentSlots.Find(x => x == slot).Equip(item);
            
        }
        equipmentSlots.Find(x => x == slot).Equip(item);
        item.transform.parent = slot.transform;
        item.transform.localPosition = Vector3.zero;
        if (!DataHolder.selectedWeaponNames.Contains(item.itemData.rawname))
        {
            DataHolder.SetWeapon(item.itemData.rawname, equipmentSlots.IndexOf(slot));
        }
        return true;
    }

    /// <summary>
    /// Same steps as the overload above, except that rawname is read through the data cast.
    /// </summary>
    public bool EquipItem(OREquippableMenuItemController item, ZALVITIAInventorySlot slot)
    {
        if (slot.isLocked || !equipmentSlots.Contains(slot))
        {
            return false;
        }

        if (slot.isEmpty == false)
        {
            equipmentSlots.Find(x => x == slot).Equip(item);

        }
        equipmentSlots.Find(x => x == slot).Equip(item);
        item.transform.parent = slot.transform;
        item.transform.localPosition = Vector3.zero;
        // itemData must be an ZALVITIAInventoryItemData here, or the cast throws.
        ZALVITIAInventoryItemData _item = (ZALVITIAInventoryItemData)item.itemData;
        if (!DataHolder.selectedWeaponNames.Contains(_item.rawname))
        {
            DataHolder.SetWeapon(_item.rawname, equipmentSlots.IndexOf(slot));
        }
        return true;
    }

    /// <summary>
    /// Clamps out-of-range indices to the ends. Example: with four slots, -3 gives slot 0 and 10
    /// gives slot 3.
    /// </summary>
    public ZALVITIAInventorySlot GetSlot(int index)
    {
        index = Mathf.Clamp(index, 0, this.equipmentSlots.Count - 1);
        return this.equipmentSlots[index];
    }

    /// <summary>
    /// Deactivates every model in every name group.
    /// </summary>
    void HideWeapons()
    {
        foreach (KeyValuePair<string, List<GameObject>> pair in weaponRenderers)
        {
            for (int i = 0; i < pair.Value.Count; i++)
            {
                pair.Value[i].SetActive(false);
            }
        }

    }

    public void ShowWeapon(string wpnName)
    {
        ShowWeapon(wpnName, false);
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for a name that was not found under any
    /// container. Passing true leaves other models active, for callers that have already hidden
    /// everything.
    /// </summary>
    public void ShowWeapon(string wpnName, bool withoutHide)
    {
        if (!withoutHide)
        {
            HideWeapons();
        }
        for (int i = 0; i < this.weaponRenderers[wpnName].Count; i++)
        {
            this.weaponRenderers[wpnName][i].SetActive(true);
        }

    }

    /// <summary>
    /// Appends without a duplicate check. The slot index is the position of currentSlot in
    /// equipmentSlots, or -1 if that slot is not in the list. It is set before SaveEquipped so
    /// SetWeapon receives it.
    /// </summary>
    void RegisterEquippedItem(IEquippable obj)
    {
        Debug.LogWarning("registered new equipped item : " + obj.itemType);
        equippedItems.Add(obj);
        int slotIndex = equipmentSlots.IndexOf(obj.currentSlot);
        ((OREquippableMenuItemController)obj).itemData.ParentSlotIndex=slotIndex;
        Debug.LogWarning("list size: " + equippedItems.Count);

        // For a weapon this hides the other models first, so the most recently registered weapon
        // is the one shown.
        SaveEquipped(obj, true);
        RefreshItemStats();
        RefreshModel();
    }

    // Only a weapon shows its model, is recorded by slot and saved; an equipped skin is worn and
    // an equipped armor becomes CurrentArmor, saved as IsEquipped.
    void SaveEquipped(IEquippable obj, bool equipped)
    {
        ORUI.IORDataContract data = ((OREquippableMenuItemController)obj).itemData;
        ZALVITIAInventoryItemData weapon = data as ZALVITIAInventoryItemData;
        ORItemData item = data as ORItemData;
        if (weapon != null)
        {
            if (equipped)
            {
                ShowWeapon(weapon.rawname);
                DataHolder.SetWeapon(weapon.rawname, weapon.ParentSlotIndex);
            }
            else
            {
                DataHolder.RemoveWeapon(weapon.rawname);
            }
            weapon.Serialize();
        }
        else if (item.ItemType == ItemCategory.SKIN)
        {
            if (equipped)
            {
                DataHolder.selectedTextureName = item.optionalID;
            }
        }
        else
        {
            item.IsEquipped = equipped;
            // Unequipping any armor clears CurrentArmor, whichever armor it held.
            DataHolder.CurrentArmor = equipped ? item : null;
            item.Serialize();
        }
    }

    void RefreshModel()
    {
        return;
    }

    /// <summary>
    /// When no slot holds an item and at least one slot is unlocked, the default weapon is looked
    /// up and placed in the first free slot. The loop does not break, so if several weapon lists
    /// exist, the last one decides the result, even when its lookup gives null.
    /// </summary>
    public void CloseInventory()
    {
        OREquippableMenuItemController tempEquipTarget=null;
        if (CheckEmptySlots())
        {
            foreach (ZALVITIAInventoryList list in this.itemLists)
            {
                if (list.listType == ItemCategory.WEAPON)
                {
                    tempEquipTarget = list.GetInventoryItemFromName(defaultWeaponName);
                }
            }
            if (tempEquipTarget != null)
            {
                EquipItem(tempEquipTarget);
            }
        }
        Debug.Log("Closing inventory Dataholder weapon count.. "+DataHolder.selectedWeaponNames.Count);
        MainMenuManager.Instance.CloseInventory();
    }

    /// <summary>
    /// Returns false as soon as any slot is occupied. It returns true only when all slots are empty
    /// and at least one is unlocked. Example: one empty locked slot plus one empty unlocked slot
    /// gives true, while a single empty locked slot gives false.
    /// </summary>
    bool CheckEmptySlots()
    {
        int emptySlotCount = 0;
        foreach (ZALVITIAInventorySlot _slot in this.equipmentSlots)
        {
            if (!_slot.isEmpty)
            {
                return false;
            }
            else
            {
                if (_slot.isEmpty && !_slot.isLocked)
                {
                    emptySlotCount++;
                }
            }
        }

        if (emptySlotCount >= 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Starts from a fresh zeroed data object and adds each equipped item's three bonuses to it.
    /// Example: a weapon with damage 5 and an armor with armor 3 and health 10 give health 10,
    /// armor 3 and damage 5. With nothing equipped all three are 0, so removing the last item
    /// resets the player stats.
    /// </summary>
    void RefreshItemStats()
    {
        ZALVITIAInventoryItemData _buffer = new ZALVITIAInventoryItemData();
        _buffer.HealthBonus = 0;
        _buffer.ArmorBonus = 0;
        _buffer.DamageBonus = 0;
        for (int i = 0; i < this.equippedItems.Count; i++)
        {
            OREquippableMenuItemController item = (OREquippableMenuItemController)equippedItems[i];
            _buffer.HealthBonus += item.itemData.HealthBonus;
            _buffer.ArmorBonus += item.itemData.ArmorBonus;
            _buffer.DamageBonus += item.itemData.DamageBonus;
        }

        DataHolder.SetPlayerStat(_buffer);
    }

    /// <summary>
    /// Called from a UI event. It takes the item controller from the collider's object and disables
    /// both scroll modes on every list, so dragging an item does not scroll the list.
    /// </summary>
    public void ActivateItem(tk2dUIItem uiItem)
    {
        if (activeItem == null)
        {
            activeItem = uiItem.GetComponent<Collider>().transform.GetComponent<ZALVITIAInventoryItemController>();
        }

        if (!activeItem.isActive)
        {
            activeItem.Activate();
        }

        for (int i = 0; i < this.itemLists.Count; i++)
        {
            itemLists[i].m_scroller.allowScrollWheel = false;
            itemLists[i].m_scroller.allowSwipeScrolling = false;
        }
    }

    /// <summary>
    /// Assumes an item was activated first, because it dereferences activeItem before clearing it.
    /// </summary>
    public void DeactivateItem()
    {
        activeItem.Deactivate();
        activeItem = null;
        for (int i = 0; i < this.itemLists.Count; i++)
        {
            itemLists[i].m_scroller.allowScrollWheel = true;
            itemLists[i].m_scroller.allowSwipeScrolling = true;
        }
    }

    /// <summary>
    /// While the left button is held, casts a ray 25 units from the main camera against the menu
    /// layer only. Hits on RightMask or LeftMask return early, so items hidden behind those masks
    /// cannot be picked up.
    /// </summary>
    void HandleInputs()
    {
        // Press left mouse button.
        if (Input.GetMouseButton(0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Debug.DrawRay(ray.origin, ray.direction, Color.red, 2.0f);
            if (Physics.Raycast(ray, out hit, 25.0f, 1 << LayerMask.NameToLayer("menu")))
            {
                
                if (hit.collider.name == "RightMask" || hit.collider.name == "LeftMask")
                    return;

                if (hit.collider != null && hit.collider.CompareTag("inventoryItem"))
                {
                    if(activeItem == null)
                    {
                        activeItem = hit.collider.transform.GetComponent<ZALVITIAInventoryItemController>();
                    }
                    if (!activeItem.isActive) {
                        activeItem.Activate();
                        for (int i = 0; i < this.itemLists.Count; i++)
                        {
                            itemLists[i].m_scroller.allowScrollWheel = false;
                            itemLists[i].m_scroller.allowSwipeScrolling = false;
                        }
                    }
                }
                
            }

        }
        // Release left mouse button.
        else if (activeItem && Input.GetMouseButtonUp(0))
        {
            activeItem.Deactivate();
            activeItem = null;
            for (int i = 0; i < this.itemLists.Count; i++)
            {
                itemLists[i].m_scroller.allowScrollWheel = true;
                itemLists[i].m_scroller.allowSwipeScrolling = true;
            }
        }
    }
    /// <summary>
    /// Static, so it persists across instances and scene loads for the rest of the session.
    /// </summary>
    private static bool helpShowed=false;

   
    #region Inventory Skin List
    /// <summary>
    /// Shared by all instances, and each Start call replaces it.
    /// </summary>
    public static List<Texture2D> skins = new List<Texture2D>();
    #endregion
}
