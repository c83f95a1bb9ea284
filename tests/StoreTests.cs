// Purchases, ads and the purchase records: the places a user buys, the billing stand-in's answer
// (unpaid, or paid when the test says so), the ad on the 15th turn, DownloadPurchaser's records.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
	/// <summary>
	/// Script fragments joined into Run scripts; Start and Continue are the same tap under two
	/// names, used on different screens.
	/// </summary>
	const string Splash = "wait 2\n", SinglePlayer = "tap 540 750\nwait 1.5\n", Tables = "tap 540 1063\nwait 1.5\n";
	const string Start = "tap 875 1622\nwait 0.5\n", Continue = "tap 875 1622\nwait 0.5\n";

	static Play Paid()
	{
		Play play = new Play();
		// Set after the host starts but before any script runs, so the first purchase in the test
		// is already answered as paid.
		UnityPurchasing.testPays = true;
		return play;
	}

	[Fact]
	public void AnUnpaidPurchaseLeavesEverythingLocked()
	{
		Play play = new Play();
		string splash = play.Run(Splash + "tap 540 1370\nwait 0.5\nscreen");
		Assert.Contains("store: purchase noadsbeerpongfree: unpaid", splash);
		// With the purchase unpaid, the remove-ads button keeps the slot that the paid test
		// expects the shop button to take.
		Assert.Contains("Button 297 1294 486 154 removeTexture", splash);

		// 1Player's unlock button, then Ashley's locked alert and its unlock button.
		string single = play.Run(SinglePlayer + "tap 918 396\ntap 1022 960\n" + Start + "alert Unlock All Characters\n" + Start + "screen");
		// Start is tapped twice, so the locked alert appears twice; the unlock button and the
		// alert's button each try to buy.
		Assert.Equal(2, Count(single, "store: purchase unlockallcharacters: unpaid"));
		Assert.Equal(2, Count(single, "alert: Ashley is locked"));
		Assert.Contains("unlockTexture", single);
		Assert.DoesNotContain("Set Game State to : Playing", single);

		string tables = play.Run("alert OK\ntap 180 1622\nwait 1.5\n" + Tables + "tap 270 696\ntap 540 696\n" + Continue + "screen");
		Assert.Contains("store: purchase unlockalltables: unpaid", tables);
		Assert.Contains("store: purchase hottable1: unpaid", tables);
		Assert.Contains("unlockbTexture", tables);
		Assert.Contains("hot1Table_b_Texture", tables);
		Assert.Contains("table5bTexture", tables);
		// Only output after the hottable1 purchase is searched, since earlier steps in the same
		// script can print a splash state change.
		Assert.False(tables.Substring(tables.IndexOf("hottable1: unpaid")).Contains("Set Game State to : Splash"), "Continue stays off for an unbought table");
		Assert.DoesNotContain("Success Purchase", splash + single + tables);

		// The table screen's locked alert has an OK button too; it leaves 1Player's opponent alone.
		string back = play.Run("tap 270 1224\nalert OK\n" + Continue + "wait 1\n" + SinglePlayer + "screen");
		Assert.Contains("alert: Locked Table!", back);
		Assert.Contains("Vs. Sue", back);
		Assert.DoesNotContain("Exception", back);
	}

	[Fact]
	public void PayingToRemoveAdsPutsTheShopInItsSlot()
	{
		Play play = Paid();
		string output = play.Run(Splash + "tap 540 1370\nwait 0.5\nscreen");
		Assert.Contains("store: purchase noadsbeerpongfree: paid", output);
		Assert.Contains("analytics: Android - Success Purchase - noadsbeerpongfree {Type: Navigation}", output);
		Assert.Contains("Button 297 1294 486 154 shopTexture", output);
		Assert.DoesNotContain("removeTexture", output);
		Assert.Equal(1, PlayerPrefs.GetInt("noadsbeerpongfree"));
	}

	[Fact]
	public void PayingInTheLockedOpponentsAlertUnlocksEveryOpponent()
	{
		Play play = Paid();
		// Previous from Sue wraps round to Corey, the last opponent.
		string output = play.Run(Splash + SinglePlayer + "tap 58 960\n" + Start + "alert Unlock All Characters\nwait 0.2\nscreen\n" + Start);
		Assert.Contains("alert: Corey is locked", output);
		Assert.Contains("store: purchase unlockallcharacters: paid", output);
		Assert.DoesNotContain("unlockTexture", output);
		Assert.Contains("Selected Character - Corey", output);
		Assert.Contains("Set Game State to : Playing", output);
	}

	[Fact]
	public void PayingForAllTablesUnlocksEveryTable()
	{
		Play play = Paid();
		string output = play.Run(Splash + Tables + "tap 270 696\nwait 0.2\nscreen\ntap 270 1224\n" + Continue);
		Assert.Contains("store: purchase unlockalltables: paid", output);
		Assert.Contains("Button 162 1116 216 216 table5Texture", output);
		Assert.DoesNotContain("_b_Texture", output);
		Assert.DoesNotContain("Locked Table!", output);
		// Choosing that table and continuing stores 5 here; the single-table purchase test below
		// stores 10.
		Assert.Equal(5, PlayerPrefs.GetInt("CustomizedTable"));
	}

	[Fact]
	public void PayingForOneTableMakesThatTableUsable()
	{
		Play play = Paid();
		string output = play.Run(Splash + Tables + "tap 540 696\nwait 0.2\nscreen\n" + Continue);
		Assert.Contains("store: purchase hottable1: paid", output);
		Assert.Contains("hot1Table_Texture", output);
		Assert.Contains("hot2Table_b_Texture", output);
		Assert.Contains("Set Game State to : Splash", output.Substring(output.IndexOf("hottable1: paid")));
		Assert.Equal(10, PlayerPrefs.GetInt("CustomizedTable"));
	}

	/// <summary>
	/// Three cases: unpaid at level "0" shows the ad, while the no-ads purchase or a skillzLevel of
	/// "6" stops it.
	/// </summary>
	[Theory]
	[InlineData("", "0", true)]
	[InlineData("noadsbeerpongfree", "0", false)]
	[InlineData("", "6", false)]
	public void TheFifteenthTurnShowsAnAdAndPausesUnlessAdsAreOff(string paid, string skillzLevel, bool ad)
	{
		Play play = new Play();
		play.Run(Splash);
		PlayerPrefs.SetInt("adCounter", 13);
		if (paid != "") PlayerPrefs.SetInt(paid, 1);
		PlayerPrefs.SetString("skillzLevel", skillzLevel);
		// The match's first turn is the 14th; the human's throw ends it.
		string first = play.Run(SinglePlayer + Start + "wait 1.5");
		Assert.DoesNotContain("ad:", first);
		string output = play.Run("alert Skip Tutorial\nwait 1\npress 540 1500\nwait 0.5\nmove 540 1200\nmove 540 900\nrelease\nwait 8");
		// The ad and the Paused state go together, both present or both absent.
		Assert.Equal(ad, output.Contains("ad: interstitial shown"));
		Assert.Equal(ad, output.Contains("Set Game State to : Paused"));
		// A shown ad resets the counter; with ads bought it stays at 13, uncounted; otherwise the
		// turns still count past 15 without an ad.
		if (ad) Assert.Equal(0, PlayerPrefs.GetInt("adCounter"));
		else if (paid != "") Assert.Equal(13, PlayerPrefs.GetInt("adCounter"));
		else Assert.True(PlayerPrefs.GetInt("adCounter") >= 15, "the turns were counted");
	}

	[Fact]
	public void PurchaseRecordsReadBack()
	{
		Play play = new Play();
		play.Run("wait 0.1");
		DownloadPurchaser purchaser = GameObject.Find("DownloadPurchaser").GetComponent<DownloadPurchaser>();
		// The product list holds twenty entries, and fireTable's download link is a resource path.
		Assert.Equal(20, purchaser.GetBuyableProducts().length);
		Assert.Equal("Tables/fireTable", purchaser.GetProduct("fireTable").downloadLink);
		Assert.False(purchaser.IsPurchased(purchaser.GetProduct("unlockAllCharacters")));

		purchaser.PurchaseItem("unlockAllCharacters");
		purchaser.PurchaseItem("hotTable1");
		purchaser.PurchaseItem("hotTable1");
		purchaser.PurchaseItem2("noAdsBeerPongFree");
		// Records are id,type pairs, each comma-terminated; the second hotTable1 purchase adds
		// nothing, and PurchaseItem2 records type "none".
		Assert.Equal("unlockAllCharacters,character,hotTable1,table,noAdsBeerPongFree,none,", PlayerPrefs.GetString("Purchased Products"));
		// IsPurchased matches on id alone, so a bare Product carrying only an id is enough.
		Assert.True(purchaser.IsPurchased(new Product { id = "hotTable1" }));
		Assert.False(purchaser.IsPurchased(new Product { id = "fireTable" }));

		// After a restart the product list is built from the records.
		GameHost.Start("Game", play.Output, play.DataPath).Run("wait 0.1");
		// The restart reuses the same output and data path, so the saved records are what the new
		// host reads.
		purchaser = GameObject.Find("DownloadPurchaser").GetComponent<DownloadPurchaser>();
		// Of the one character product and seventeen table products, only the recorded ones come
		// back purchased.
		Assert.Equal(new[] { "unlockAllCharacters" }, Bought(purchaser.GetBuyableProductsOfType("character"), 1));
		Assert.Equal(new[] { "hotTable1" }, Bought(purchaser.GetBuyableProductsOfType("table"), 17));
	}

	static int Count(string text, string part)
	{
		// Splitting on the whole string yields one more piece than there are non-overlapping
		// matches: "a x b x" split on "x" gives three pieces, so 2, and no match gives one piece,
		// so 0.
		return text.Split(part).Length - 1;
	}

	/// <summary>The ids of the purchased products in a list that must hold count products.</summary>
	static List<string> Bought(UnityScript.Lang.Array products, int count)
	{
		// Checks the list's size before collecting, then returns the purchased ids in list order;
		// an empty result means none were bought.
		Assert.Equal(count, products.length);
		List<string> ids = new List<string>();
		for (int i = 0; i < products.length; i++)
			if (((Product)products[i]).isPurchased) ids.Add(((Product)products[i]).id);
		return ids;
	}
}
