/*
 * Tests the skin and tile shops through the built host. The test scripts select free items, refuse
 * purchases without enough gold, buy store gold with an approved purchase and then spend it. Each
 * test checks the markers printed for each button, the Gold label and the choices saved in
 * PlayerPrefs.json. A second run on the same data folder checks that a bought skin stays owned and
 * selected after a restart.
 */
using System.IO;
using Xunit;

public class SkinShopTests
{
	const string Skin = "SkinShop/List/Content/SkinButtonPrefab(Clone)", Tile = "TileShop/List/Content/SkinButtonPrefab(Clone)";
	const string Alert = "AlertViewController(Clone)/", Yes = "click AlertViewController(Clone)/Buttons/Button(Clone)\n";
	/// <summary>
	/// Buy475 approves a purchase, buys from the first store button, dismisses the result alert and
	/// closes the shop. Afterwards the Gold label reads 475.
	/// </summary>
	const string Buy475 = "test approve-purchase\nclick ShopViewController(Clone)/Content/StoreButton(Clone)\nclick AlertViewController(Clone)/Buttons/Button\nclick ShopViewController(Clone)/Close\n";

	static string Prefs(string data) { return File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")); }

	[Fact]
	public void FreeItemsAreSelectedAndAPricedSkinIsBoughtWithStoreGold()
	{
		string data = Host.NewDataDir();
		string o = Host.Run("show SkinShop/List\nshow TileShop/List\nclick " + Tile + "[2]\nshow TileShop/List\n" +
			"click " + Skin + "[2]\nshow SkinShop/PriceTag\nshow Soldier\nclick SkinShop/PriceTag\nshow " + Alert + "Body\n" + Yes + "show ShopViewController(Clone)\n" +
			Buy475 + "click SkinShop/PriceTag\nshow " + Alert + "Body\n" + Yes + "show SkinShop/List\nshow Soldier\nshow Canvas/Gold", data, driver: true).Replace("\r", "");
		// The markers read "lock" for a locked item, "pipa" for the selected one and "empty" for
		// an owned item that is not selected. This matches Tile[2] moving from empty to pipa when
		// it is clicked.
		Assert.Contains(Skin + "/selected = lock\n" + Skin + "/Text = GoldKnight\n" + Skin + "[1]\n" + Skin + "[1]/selected = pipa\n" + Skin + "[1]/Text = Punch\n" + Skin + "[2]\n" + Skin + "[2]/selected = lock\n" + Skin + "[2]/Text = RedNinja\n", o);
		Assert.Contains(Tile + "/selected = lock\n" + Tile + "/Text = Stone\n" + Tile + "[1]\n" + Tile + "[1]/selected = pipa\n" + Tile + "[1]/Text = bars\n" + Tile + "[2]\n" + Tile + "[2]/selected = empty\n", o);
		Assert.Contains(Tile + "[1]/selected = empty\n" + Tile + "[1]/Text = bars\n" + Tile + "[2]\n" + Tile + "[2]/selected = pipa\n", o);
		Assert.Contains("SkinShop/PriceTag/Text = 250 GOLD\nSoldier = RedNinja_250\n", o);
		Assert.Contains("Body = You don't have enough Gold to buy this skin", o);
		Assert.Contains("ShopViewController(Clone)/Content/StoreButton", o);
		Assert.Contains("Body = Are you sure you want to unlock this skin for 250 Gold?\n", o);
		// Buying the 250 Gold skin leaves 475 - 250 = 225.
		Assert.EndsWith(Skin + "[2]/selected = pipa\n" + Skin + "[2]/Text = RedNinja\nSoldier = RedNinja_250\nCanvas/Gold = 225\n", o);
		Assert.Contains("\"RedNinja\": 1", Prefs(data));
		Assert.Contains("\"selectedskin\": \"RedNinja_250\"", Prefs(data));
		// The free tile chosen by the click is saved as "grass".
		Assert.Contains("\"selectedtile\": \"grass\"", Prefs(data));

		string again = Host.Run("show SkinShop/List\nshow Soldier", data).Replace("\r", "");
		Assert.Contains(Skin + "[2]/selected = pipa\n", again);
		Assert.Contains("Soldier = RedNinja_250\n", again);
	}

	[Fact]
	public void TooLittleGoldIsRefusedCancelPaysNothingAndATileIsBought()
	{
		string data = Host.NewDataDir();
		// The shop is opened first, so Buy475 runs before any price tag is clicked.
		string o = Host.Run("click Canvas/Shop\n" + Buy475 + "click " + Skin + "\nclick SkinShop/PriceTag\nshow " + Alert + "Body\nclick " + Alert + "Buttons/Button\n" +
			"click " + Tile + "\nclick TileShop/PriceTag\nclick " + Alert + "Buttons/Button\nshow Canvas/Gold\nshow " + Tile + "\n" +
			"click TileShop/PriceTag\n" + Yes + "show TileShop/List\nshow Canvas/Gold\nshow " + Skin, data, driver: true).Replace("\r", "");
		Assert.Contains("Body = You don't have enough Gold to buy this skin, play more to earn more or visit the store to buy some!\n", o);
		// Dismissing the tile alert spends nothing: Gold stays 475 and the Stone tile stays
		// locked.
		Assert.Contains("Canvas/Gold = 475\n" + Tile + "\n" + Tile + "/selected = lock\n", o);
		Assert.Contains(Tile + "/selected = pipa\n" + Tile + "/Text = Stone\n", o);
		// The Stone tile costs 200, so 475 becomes 275, and the 250 skin is still out of reach.
		Assert.Contains("Canvas/Gold = 275\n" + Skin + "\n" + Skin + "/selected = lock\n", o);
		Assert.Contains("\"Stone\": 1", Prefs(data));
		Assert.Contains("\"selectedtile\": \"Stone_200\"", Prefs(data));
		Assert.DoesNotContain("GoldKnight", Prefs(data));
	}
}
