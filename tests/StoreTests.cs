/*
 * Scripts the shop, purchase and free-gold ad flows through Host.Run and matches the printed UI
 * tree. Without test commands the store declines purchases and no ad is ready. "test
 * approve-purchase" and "test ready-ad <result>" put the store or ad into the named state for the
 * next action, and those runs pass driver: true.
 */
using System.IO;
using Xunit;

public class StoreTests
{
	const string Shop = "ShopViewController(Clone)/Content/";
	/// <summary>
	/// Product amounts in the order the shop lists its buttons, so index 1 (475) is the first
	/// "StoreButton(Clone)".
	/// </summary>
	static readonly string[] Amounts = { "150", "475", "825", "1800", "3900", "10500", "22500" };

	[Fact]
	public void ShopListsTheSevenProductsAndTheStoreDeclinesAPurchase()
	{
		string o = Host.Run("click Canvas/Shop\nshow ShopViewController(Clone)\nclick " + Shop + "StoreButton(Clone)\nshow AlertViewController(Clone)\nshow Canvas/Gold", Host.NewDataDir());
		for (int i = 0; i < Amounts.Length; i++)
		{
			// Button names follow the clone numbering: index 0 is the template "StoreButton", 1 is
			// "StoreButton(Clone)", and i of 2 or more is "StoreButton(Clone)[i-1]". For example,
			// i = 6 gives "[5]" for 22500.
			string b = Shop + (i == 0 ? "StoreButton" : "StoreButton(Clone)" + (i > 1 ? "[" + (i - 1) + "]" : ""));
			Assert.Contains(b + "/Name = com.zenvobex." + Amounts[i] + "g\n", o);
			Assert.Contains(b + "/Coin = Coins" + Amounts[i] + "\n", o);
		}
		// The absence of a "[6]" button confirms exactly seven products.
		Assert.DoesNotContain(Shop + "StoreButton(Clone)[6]", o);
		Assert.Contains(Shop + "Restore/Text = Restore Purchases", o);
		Assert.Contains("AlertViewController(Clone)/Title = Purchase Failed", o);
		Assert.Contains("Body = Purchase of product named: com.zenvobex.475g failed because of reason : PaymentDeclined", o);
		Assert.Contains("Canvas/Gold = 0", o);
	}

	[Fact]
	public void AdButtonSaysNoAdIsReady()
	{
		string o = Host.Run("click Canvas/FreeGold\nshow AlertViewController(Clone)/Body\nshow Canvas/Gold", Host.NewDataDir());
		Assert.Contains("Body = Sorry there is no ad available right now. Please try again a bit later!", o);
		Assert.Contains("Canvas/Gold = 0", o);
	}

	[Fact]
	public void AnApprovedPurchasePaysItsAmountOnceAndAReopenedShopListsItOnce()
	{
		string data = Host.NewDataDir();
		// First approval buys 475, giving 475 gold. After reopening, "[5]" (22500) is approved,
		// giving 475 + 22500 = 22975. A final unapproved click on the template button fails and
		// leaves gold unchanged.
		string o = Host.Run("click Canvas/Shop\ntest approve-purchase\nclick " + Shop + "StoreButton(Clone)\nshow AlertViewController(Clone)\nshow Canvas/Gold\n" +
			"click AlertViewController(Clone)/Buttons/Button\nclick ShopViewController(Clone)/Close\nclick Canvas/Shop\nshow " + Shop.TrimEnd('/') + "\n" +
			"test approve-purchase\nclick " + Shop + "StoreButton(Clone)[5]\nshow Canvas/Gold\nclick " + Shop + "StoreButton\nshow Canvas/Gold\nshow AlertViewController(Clone)/Title", data, driver: true);
		Assert.Contains("Title = Succesful", o);
		Assert.Contains("Body = Purchase of product - com.zenvobex.475g - was succesful!", o);
		Assert.Contains("Canvas/Gold = 475\n", o);
		// Reopening the shop must not add a second set of cloned buttons.
		Assert.DoesNotContain("StoreButton(Clone)[6]", o);
		// The label formats gold with a thousands separator, while the saved file keeps the raw
		// number.
		Assert.Contains("Canvas/Gold = 22,975\n", o);
		Assert.EndsWith("Canvas/Gold = 22,975\nAlertViewController(Clone)/Title = Purchase Failed\n", o.Replace("\r", ""));
		Assert.Contains("\"gold\": 22975", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
	}

	[Fact]
	public void OnlyAFinishedAdPaysFiveGold()
	{
		string o = Host.Run("test ready-ad Skipped\nclick Canvas/FreeGold\nshow Canvas/Gold\ntest ready-ad Finished\nclick Canvas/FreeGold\nshow Canvas/Gold\n" +
			"click Canvas/FreeGold\nshow Canvas/Gold\nshow AlertViewController(Clone)/Body", Host.NewDataDir(), driver: true);
		// A Skipped ad pays nothing and a Finished ad pays 5. The third click has no ready ad, so
		// gold stays 5 and the no-ad alert appears.
		Assert.Contains("Canvas/Gold = 0\nCanvas/Gold = 5\nCanvas/Gold = 5\n", o.Replace("\r", ""));
		Assert.Contains("Body = Sorry there is no ad available right now.", o);
	}
}
