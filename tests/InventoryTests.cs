/*
 * Tests the inventory menu in two ways. Some tests feed a command script to the built host through
 * Host.Run, then check the printed object tree and the JSON files the host saves in its data
 * folder. Others build slots and items in this process and check events, stats and saved slot
 * indexes directly. Restart checks run the host twice on one data folder, so the second run sees
 * only what the first one saved. Scripts that buy gold pass driver: true, so Driver consumes the
 * "test approve-purchase" lines before the host sees them.
 */
using System;
using System.IO;
using ORUI;
using UnityEngine;
using Xunit;

[Collection("Engine in-process")]
public class InventoryTests
{
	/// <summary>
	/// A path with no suffix names the first of several same-named siblings, and "[n]" names a
	/// later one, as the printed trees show. Yes clicks the cloned alert button, which confirms.
	/// The plain "Buttons/Button" is the one that dismisses the alert.
	/// </summary>
	const string IV = "InventoryViewController(Clone)/", Item = "/MenuInvetoryItemPrefab(Clone)", Alert = "AlertViewController(Clone)/";
	const string Weapons = IV + "Lists/Weapons/Content" + Item, Yes = "click " + Alert + "Buttons/Button(Clone)\n";

	/// <summary>
	/// Paths are relative to the data folder that was passed to the host.
	/// </summary>
	static string Saved(string data, string file) { return File.ReadAllText(Path.Combine(data, file)); }

	[Fact]
	public void DragEquipsShowsStatsAndModelAndTheEquipmentSurvivesARestart()
	{
		string data = Host.NewDataDir();
		// Dropping the equipped axe on the Skin slot is the wrong-type case. The later drags equip
		// the axe in Weapon2, the Basic Vest and the second skin.
		string o = Host.Run("click Canvas/Inventory\nclick " + IV + "Close\nclick Canvas/Inventory\nshow " + IV + "Slots/Weapon1" + Item + "/Name\nshow Menu\n" +
			"drag " + IV + "Slots/Weapon1" + Item + " " + IV + "Slots/Skin\nshow " + IV + "Slots\nshow Menu\nshow " + Weapons + "/Name\n" +
			"drag " + Weapons + " " + IV + "Slots/Weapon2\nclick " + IV + "Tabs/Armors\ndrag " + IV + "Lists/Armors/Content" + Item + " " + IV + "Slots/Armor\n" +
			"click " + IV + "Tabs/Skins\ndrag " + IV + "Lists/Skins/Content" + Item + "[1] " + IV + "Slots/Skin\nshow " + IV + "Slots\nshow " + IV + "Stats\nshow Menu", data).Replace("\r", "");
		// This is the state before any drag: the axe sits in Weapon1 and the menu model holds
		// axe_tier1.
		Assert.Contains(IV + "Slots/Weapon1" + Item + "/Name = Axe\nMenu\nMenu/weaponsContainer\nMenu/weaponsContainer/axe_tier1\n", o);
		// After the axe is dropped on the Skin slot, no slot prints an item child and the model
		// has no weapon. The axe is back at the head of the weapons list.
		Assert.Contains(IV + "Slots/Weapon1\n" + IV + "Slots/Weapon2\n" + IV + "Slots/Weapon3 = Locked\n" + IV + "Slots/Skin\n" + IV + "Slots/Armor\nMenu\nMenu/weaponsContainer\n" + Weapons + "/Name = Axe\n", o);
		Assert.Contains(IV + "Slots/Weapon2" + Item + "/Name = Axe\n", o);
		Assert.Contains(IV + "Slots/Skin" + Item + "/Name = Punch\n", o);
		Assert.Contains(IV + "Slots/Armor" + Item + "/Name = Basic Vest\n", o);
		// EndsWith pins the final Stats and Menu prints. The Health line is matched only by its
		// tail.
		Assert.EndsWith("Health/Amount = +5\n" + IV + "Stats/Armor = ARM\n" + IV + "Stats/Armor/Amount = +10\n" + IV + "Stats/Damage = DMG\n" + IV + "Stats/Damage/Amount = +5\nMenu\nMenu/weaponsContainer\nMenu/weaponsContainer/axe_tier1\n", o);
		// Equipping is kept per item, as IsEquipped in that item's own JSON file.
		Assert.Contains("\"IsEquipped\":true", Saved(data, "MenuInventoryItems/ORArmors/Basic Vest.json"));

		string again = Host.Run("click Canvas/Inventory\nshow " + IV + "Slots\nshow " + IV + "Stats/Armor/Amount\nshow Menu", data).Replace("\r", "");
		// After the restart, the item child follows Weapon2 rather than Weapon1, so the axe comes
		// back in the slot it was moved to.
		Assert.Contains(IV + "Slots/Weapon1\n" + IV + "Slots/Weapon2\n" + IV + "Slots/Weapon2" + Item + "\n", again);
		Assert.Contains(IV + "Slots/Armor" + Item + "/Name = Basic Vest\n", again);
		Assert.Contains("Amount = +10\nMenu\nMenu/weaponsContainer\nMenu/weaponsContainer/axe_tier1\n", again);
	}

	[Fact]
	public void ALockedItemIsUnlockedWithGoldAndStaysUnlockedAfterARestart()
	{
		string data = Host.NewDataDir();
		// Dragging a locked pistol is refused. Unlocking first fails for lack of gold, and the
		// alert's Yes opens the shop. After the approved purchase, the pistol, the third skin and
		// the second armor are unlocked or bought and then equipped.
		string o = Host.Run("click Canvas/Inventory\ndrag " + Weapons + "[1] " + IV + "Slots/Weapon1\nshow " + IV + "Slots/Weapon1\nclick " + Weapons + "[1]/Unlock\nshow " + Alert + "Body\n" + Yes +
			"show " + Alert + "Title\n" + Yes + "test approve-purchase\nclick ShopViewController(Clone)/Content/StoreButton(Clone)[1]\nclick " + Alert + "Buttons/Button\nclick ShopViewController(Clone)/Close\n" +
			"click " + Weapons + "[1]/Unlock\n" + Yes + "drag " + Weapons + "[1] " + IV + "Slots/Weapon1\nclick " + IV + "Close\nclick SkinShop/List/Content/SkinButtonPrefab(Clone)[2]\nclick SkinShop/PriceTag\n" + Yes +
			"click Canvas/Inventory\nclick " + IV + "Tabs/Skins\ndrag " + IV + "Lists/Skins/Content" + Item + "[2] " + IV + "Slots/Skin\nclick " + IV + "Tabs/Armors\nclick " + IV + "Lists/Armors/Content" + Item + "[1]/Unlock\n" + Yes +
			"drag " + IV + "Lists/Armors/Content" + Item + "[1] " + IV + "Slots/Armor\nshow " + IV + "Slots\nshow " + IV + "Lists/Armors\nclick " + IV + "Close\nshow Canvas/Gold\nshow Soldier", data, driver: true).Replace("\r", "");
		// Weapon1 prints without an item right after the drag, so a locked item cannot be
		// equipped.
		Assert.Contains(IV + "Slots/Weapon1\n" + Alert + "Body = This weapon is locked! Would you like to unlock it for 100 Gold? \n" + Alert + "Title = Not enough money..\n", o);
		Assert.Contains(IV + "Slots/Weapon1" + Item + "/Name = Pistol\n", o);
		Assert.Contains(IV + "Slots/Skin" + Item + "/Name = Red Ninja\n", o);
		// Only the output from the first Armors list print onward is searched.
		Assert.DoesNotContain("Lock = Locked", o.Substring(o.IndexOf(IV + "Lists/Armors")));
		// Pistol 100 and Red Ninja 250 come from the alert and skin price texts. That leaves 400
		// of the saved GoldSpent 750 for the Heavy Plate, and 75 Gold remains.
		Assert.EndsWith("Canvas/Gold = 75\nSoldier = RedNinja_250 + HeavyPlate\n", o);
		string prefs = Saved(data, "PlayerPrefs.json");
		foreach (string saved in new[] { "\"GoldSpent\": 750", "\"WeaponsUnlocked\": 1", "\"RedNinja\": 1" }) Assert.Contains(saved, prefs);
		Assert.Contains("\"IsLocked\":false", Saved(data, "MenuInventoryItems/ORWeapons/Pistol.json"));
		Assert.Contains("\"IsLocked\":false", Saved(data, "MenuInventoryItems/ORArmors/Heavy Plate.json"));
		// The Upgrader achievement is saved unlocked in its own file.
		Assert.Contains("\"isLocked\": false", Saved(data, "ZALVITIAAchievements/Upgrader.json"));

		string again = Host.Run("click Canvas/Inventory\nclick " + IV + "Tabs/Skins\nshow " + IV + "Lists/Skins\nshow Soldier", data).Replace("\r", "");
		// The restart shows the bought skin as Full and without a Lock child.
		Assert.Contains("Content" + Item + "[2]/Name = Red Ninja\n" + IV + "Lists/Skins/Content" + Item + "[2]/Full\n", again);
		Assert.DoesNotContain("[2]/Lock", again);
		Assert.Contains("Soldier = RedNinja_250 + HeavyPlate\n", again);
	}

	[Fact]
	public void AmmoIsBoughtWithGoldAndNotWithoutIt()
	{
		// The first purchase attempt has no gold. After the store buy, the second BuyAmmo is
		// dismissed and the third is confirmed.
		string o = Host.Run("click Canvas/Inventory\nshow " + IV + "BuyAmmo/Text\nclick " + IV + "BuyAmmo\nshow " + Alert + "Body\n" + Yes + "show " + Alert + "Title\n" + Yes +
			"test approve-purchase\nclick ShopViewController(Clone)/Content/StoreButton\nclick " + Alert + "Buttons/Button\nclick ShopViewController(Clone)/Close\nshow Canvas/Ammo\n" +
			"click " + IV + "BuyAmmo\nclick " + Alert + "Buttons/Button\nshow Canvas/Gold\nclick " + IV + "BuyAmmo\n" + Yes + "show Canvas/Gold\nshow Canvas/Ammo", Host.NewDataDir(), driver: true).Replace("\r", "");
		// The "\\n" is a literal backslash and n in the printed button label, not a line break.
		Assert.Contains("BuyAmmo/Text = +30 Ammo\\n50 Gold\n" + Alert + "Body = Would you like to buy 30 ammo for 50 Gold?\n" + Alert + "Title = Not enough money..\n", o);
		// The dismissed buy leaves 150 Gold. The confirmed one takes 50, leaving 100, and adds 30
		// ammo, taking 5 to 35.
		Assert.Contains("Canvas/Ammo = Ammo Count - 5\nCanvas/Gold = 150\nCanvas/Gold = 100\nCanvas/Ammo = Ammo Count - 35\n", o);
	}

	/// <summary>
	/// This is a minimal IEquippable whose resets counter shows how often a slot sent the item
	/// back.
	/// </summary>
	class Equippable : IEquippable
	{
		public ItemCategory type;
		public int resets;
		public ItemCategory itemType { get { return type; } }
		public ZALVITIAInventorySlot currentSlot { get; set; }
		public void ResetPosition() { resets++; }
	}

	[Fact]
	public void ASlotRefusesWhenLockedOrOfAnotherTypeAndSendsItsItemBack()
	{
		var slot = new GameObject("Slot").AddComponent<ZALVITIAInventorySlot>();
		var weapon = new Equippable { type = ItemCategory.WEAPON };
		int equipped = 0, unequipped = 0;
		slot.OnSlotEquippedItem += i => equipped++;
		slot.OnSlotUnequippedItem += i => unequipped++;
		slot.isLocked = true;
		// A locked slot refuses even an item of a matching type.
		Assert.False(slot.Equip(weapon));
		slot.isLocked = false;
		// Neither refusal fires OnSlotEquippedItem or fills the slot.
		Assert.False(slot.Equip(new Equippable { type = ItemCategory.SKIN }));
		Assert.True(slot.isEmpty);
		Assert.Equal(0, equipped);
		Assert.True(slot.Equip(weapon));
		Assert.Same(slot, weapon.currentSlot);
		slot.Unequip();
		Assert.True(slot.isEmpty);
		// The weapon was reset exactly once, across the locked refusal, the equip and the unequip,
		// so the reset came from Unequip.
		Assert.Equal(new[] { 1, 1, 1 }, new[] { equipped, unequipped, weapon.resets });
	}

	static OREquippableMenuItemController Armor(int health, int armor)
	{
		var item = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("MenuInventoryItems/MenuInvetoryItemPrefab")).GetComponent<OREquippableMenuItemController>();
		item.ControllerType = ItemCategory.ARMOR;
		// Naming the item "A" plus its health keeps the two test items apart, as A5 and A20.
		item.itemData = new ORItemData { ItemName = "A" + health, ItemType = ItemCategory.ARMOR, HealthBonus = health, ArmorBonus = armor };
		return item;
	}

	[Fact]
	public void TheStatsAreTheSumOfTheEquippedItemsAndTheSavedSlotIndexIsRestored()
	{
		EngineHost.SetPaths(AppContext.BaseDirectory, Host.NewDataDir());
		// A new data folder and cleared prefs keep values saved by earlier tests out of the stat
		// sums.
		PlayerPrefs.DeleteAll();
		var go = new GameObject("Inventory");
		// AddComponent on an inactive object delays its start-up messages. The slots list is
		// therefore filled and typed before the inventory first runs.
		go.SetActive(false);
		ZALVITIAInventory inventory = go.AddComponent<ZALVITIAInventory>();
		for (int i = 0; i < 2; i++) inventory.equipmentSlots.Add(new GameObject("Slot").AddComponent<ZALVITIAInventorySlot>());
		inventory.equipmentSlots.ForEach(s => s.slotType = ItemCategory.ARMOR);
		go.SetActive(true);
		OREquippableMenuItemController light = Armor(5, 10), heavy = Armor(20, 40);
		inventory.equipmentSlots[0].Equip(light);
		inventory.equipmentSlots[1].Equip(heavy);
		// The stats sum both items: health 5 + 20 = 25 and armor 10 + 40 = 50.
		Assert.Equal(new[] { 25f, 50f }, new[] { DataHolder.GetPlayerStat(PlayerExtraStats.StatType.Health), DataHolder.GetPlayerStat(PlayerExtraStats.StatType.Armor) });
		inventory.equipmentSlots[0].Unequip();
		Assert.Equal(new[] { 20f, 40f }, new[] { DataHolder.GetPlayerStat(PlayerExtraStats.StatType.Health), DataHolder.GetPlayerStat(PlayerExtraStats.StatType.Armor) });
		// ParentSlotIndex records the slot's position in equipmentSlots, and it goes back to -1 on
		// unequip.
		Assert.Equal(1, heavy.itemData.ParentSlotIndex);
		Assert.Equal(-1, light.itemData.ParentSlotIndex);

		// The pistol is saved with slot index 1 and then read by a new parser. A false flag
		// returns the saved 1, while a true flag returns -1.
		var pistol = new ORJsonParser<ZALVITIAInventoryItemData>("MenuInventoryItems/ORWeapons").ParseJsonData(false).Find(w => w.ItemName == "Pistol");
		pistol.ParentSlotIndex = 1;
		pistol.Serialize();
		var parser = new ORJsonParser<ZALVITIAInventoryItemData>("MenuInventoryItems/ORWeapons");
		Assert.Equal(1, parser.ParseJsonData(false).Find(w => w.ItemName == "Pistol").ParentSlotIndex);
		Assert.Equal(-1, parser.ParseJsonData(true).Find(w => w.ItemName == "Pistol").ParentSlotIndex);
	}
}
