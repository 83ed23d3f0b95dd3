/*
 * Drives the shop, bank, storage and bakery windows on a fresh level 5 farm per test and checks
 * balances and objects in the screen dump. Farm writes the profile and goods, plus
 * PlayerPrefs.json when prefs are given, and Coins builds the goods list. buyCoop holds the steps
 * that drag a coop onto the farm, and Then joins them with each test's own steps. Count tallies
 * how often a line occurs, so a test can tell how many coops or unchanged balances a dump shows.
 */
using System;
using System.IO;
using Xunit;

public class ShopTests
{
	// A farm past the tutorial (level 5) with the goods given, and no hidden-object round on the map.
	static string Farm (string items, string prefs = null)
	{
		string data = HostRun.NewDataFolder ();
		File.WriteAllText (Path.Combine (data, "user_profile.txt"), "{\"experience\":100,\"level\":5,\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		HostRun.NothingAtRandom (data);
		File.WriteAllText (Path.Combine (data, "user_items.txt"), items);
		// Without prefs, no PlayerPrefs.json is written at all.
		if (prefs != null)
			File.WriteAllText (Path.Combine (data, "PlayerPrefs.json"), prefs);
		return data;
	}

	static string Coins (int coins, int rubies)
	{
		// For Coins (500, 10) this gives [{"type":"coin","count":500},{"type":"ruby","count":10}].
		return "[{\"type\":\"coin\",\"count\":" + coins + "},{\"type\":\"ruby\",\"count\":" + rubies + "}]";
	}

	static int Count (string text, string part)
	{
		// Splitting cuts the text at each non-overlapping match, so there is one more piece than
		// there are matches: "a-b-c" split on "-" gives 3 pieces, a count of 2, and text without
		// the part counts 0.
		return text.Split (part).Length - 1;
	}

	// Opens the shop on the animal page and drags the coop row onto a free spot of the farm.
	static readonly string[] buyCoop = { "click ShopButton", "wait 1", "click Shop/Tabs/ANIMAL", "wait 1",
		"drag Shop/ItemsPanel/coop 580 160", "wait 1" };

	static string[] Then (string[] first, params string[] more)
	{
		// The steps in first come before the steps in more; with no further steps, the result is a
		// copy of first.
		string[] all = new string[first.Length + more.Length];
		first.CopyTo (all, 0);
		more.CopyTo (all, first.Length);
		return all;
	}

	[Fact]
	public void ACoopBoughtInTheShopIsPlacedAndPaidWithCoins ()
	{
		string output = HostRun.Run (Farm (Coins (500, 10)), Then (buyCoop, "screen"));
		Assert.Contains ("\"Chicken coop\" \"A home for chickens.\" \"1 / 3\" \"50\"", output);
		// 500 coins less the coop's price of 50.
		Assert.Contains ("Coins 450 | Rubies 10", output);
		Assert.Contains ("object coop - at 580 245", output);
		// The farm starts with one coop, so two lines mean the bought coop was placed.
		Assert.Equal (2, Count (output, "object coop "));
	}

	[Fact]
	public void TheStorageListsTheGoodsOfEachCategory ()
	{
		string items = "[{\"type\":\"coin\",\"count\":100},{\"type\":\"corn\",\"count\":4},{\"type\":\"wheat\",\"count\":5},{\"type\":\"egg\",\"count\":6},{\"type\":\"batton\",\"count\":3}]";
		string output = HostRun.Run (Farm (items), "tap storage", "wait 1", "screen", "click Store/SEED", "wait 1", "screen");
		// The first page lists 6 eggs and 3 batton; the storage counts all four goods, 4 + 5 + 6 +
		// 3 = 18 of 70, and coins are not among them.
		Assert.Contains ("window Store: \"Storage: 18 / 70\" \"6\" \"3\" \"Upgrade\"", output);
		Assert.Contains ("window Store: \"Storage: 18 / 70\" \"4\" \"5\" \"Upgrade\"", output);
	}

	[Fact]
	public void ABankPurchaseEndsUnpaidAndGrantsNothing ()
	{
		string output = HostRun.Run (Farm (Coins (100, 10)), "click BuyCoins", "wait 1", "screen", "click Bank/Items/Pack1", "wait 1", "screen");
		// A plain pack has no bonus, so it does not read "Bonus" (the offer's pack does).
		Assert.Contains ("window Bank: \"Coins\" \"1000\" \"$0.99\" \"2500\"", output);
		Assert.Contains ("[billing market] purchase coins_1: not paid", output);
		// The 1000 coins of Pack1 would have made 1100.
		Assert.DoesNotContain ("Coins 1100", output);
		// Both screens show the balance unchanged.
		Assert.Equal (2, Count (output, "Coins 100 | Rubies 10"));
	}

	[Fact]
	public void TheSpecialOfferShowsItsGoodAndItsPurchaseEndsUnpaid ()
	{
		// One hour past now in Unix seconds, so the offer is still open when the game starts.
		string prefs = "{\"offerTimeValidThru\":\"" + (DateTimeOffset.UtcNow.ToUnixTimeSeconds () + 3600) + "\"}";
		string output = HostRun.Run (Farm (Coins (100, 10), prefs), "click OfferButton", "wait 1", "screen",
			"click SpecWindow1/Pack", "wait 1", "screen");
		Assert.Contains ("window SpecWindow1: \"Special offer\" \"Only for a limited time!\"", output);
		Assert.Contains ("\"50\" \"5000\" \"Bonus\" \"9.99\" \"$4.99\"", output);
		Assert.Contains ("[billing market] purchase offer_1: not paid", output);
		Assert.Equal (2, Count (output, "Coins 100 | Rubies 10"));
	}

	[Fact]
	public void ShortOfCoinsTheNotEnoughWindowSellsTheRestForRubies ()
	{
		string output = HostRun.Run (Farm (Coins (30, 10)), Then (buyCoop, "screen", "click NAWindow/BuyButton", "wait 1", "screen"));
		// The coop costs 50 and the farm has 30, so 20 coins are missing, offered for 3 rubies.
		Assert.Contains ("window NAWindow: \"Not enough\" \"You need more coins. Buy the missing ones for rubies?\" \"20\" \"Buy\" \"3\"", output);
		// All 30 coins are spent, and 10 - 3 leaves 7 rubies.
		Assert.Contains ("Coins 0 | Rubies 7", output);
		Assert.Contains ("object coop - at 580 245", output);
	}

	[Fact]
	public void ShortOfRubiesTooTheBuyIsCancelledAndTheBankOpens ()
	{
		// 2 rubies are short of the 3 that the missing coins cost.
		string output = HostRun.Run (Farm (Coins (0, 2)), Then (buyCoop, "click NAWindow/BuyButton", "wait 2", "screen"));
		Assert.Contains ("window Bank: \"Rubies\"", output);
		Assert.Contains ("Coins 0 | Rubies 2", output);
		// Only the farm's own coop is listed, so nothing was placed.
		Assert.Equal (1, Count (output, "object coop "));
	}

	[Fact]
	public void APlaceBoughtInTheCoopForRubiesIsKeptAfterARestart ()
	{
		// The coop has room for three chickens: the second bought is the fourth, and its place costs 10 rubies.
		string data = Farm (Coins (500, 30));
		string[] buyChicken = { "click ShopButton", "wait 1", "click Shop/Tabs/ANIMAL", "wait 1", "drag Shop/ItemsPanel/chicken 530 420", "wait 1" };
		// The first run drags two chickens and confirms buying the place; its save is what the
		// second run starts from.
		HostRun.Run (data, Then (buyChicken, "drag Shop/ItemsPanel/chicken 520 410", "wait 1", "click NAWindow/BuyButton", "wait 1"));
		string output = HostRun.Run (data, Then (buyChicken, "screen"));
		Assert.Contains ("window NAWindow: \"No room\" \"The chicken coop is full. Buy one more place for rubies?\" \"5 / 6\" \"Buy\" \"20\"", output);
		// 40 coins went on the two chickens, and 30 - 10 leaves 20 rubies after the restart.
		Assert.Contains ("Coins 460 | Rubies 20", output);
	}

	[Fact]
	public void ABuildingDroppedOnAnotherIsNotBought ()
	{
		string output = HostRun.Run (Farm (Coins (500, 10)), "click ShopButton", "wait 1", "click Shop/Tabs/ANIMAL", "wait 1",
			"drag Shop/ItemsPanel/coop 716 249", "wait 1", "screen");
		Assert.Contains ("Coins 500 | Rubies 10", output);
		Assert.Equal (1, Count (output, "object coop "));
	}

	[Fact]
	public void TheStorageUpgradeTakesItsMaterialsOrSaysWhatIsMissing ()
	{
		string[] upgrade = { "tap storage", "wait 1", "click Store/UpgradeButton", "wait 1", "screen", "click StoreUpgrade/UpgradeButton", "wait 2", "screen" };
		string missing = HostRun.Run (Farm (Coins (100, 10)), upgrade);
		Assert.Contains ("window StoreUpgrade: \"Upgrade the storage to 95\"", missing);
		// With no materials saved, the window lists all three as missing.
		Assert.Contains ("window NAWindow: \"Not enough\" \"You need more materials. Buy the missing ones for rubies?\" \"2\" \"2\" \"1\"", missing);

		string items = "[{\"type\":\"plank\",\"count\":2},{\"type\":\"stone\",\"count\":2},{\"type\":\"metal\",\"count\":1}]";
		// This farm has exactly the materials needed and no coins, so afterwards the storage holds
		// nothing: 0 of the new 95.
		string done = HostRun.Run (Farm (items), upgrade);
		Assert.Contains ("window Store: \"Storage: 0 / 95\"", done);
	}

	[Fact]
	public void ABakerySlotIsBoughtForRubiesTheNextOneShortOfRubiesOpensTheBankAndTheSlotIsKept ()
	{
		string data = Farm (Coins (100, 15));
		// The second Extend is the one the player cannot pay for.
		string output = HostRun.Run (data, "tap bakery", "wait 1", "screen", "click TaskMenu/Queue/Extend", "wait 1", "screen",
			"click TaskMenu/Queue/Extend", "wait 1", "screen");
		Assert.Contains ("window TaskMenu: \"Bakery\" \"10\"  buttons: TaskMenu/Queue/Extend", output);
		Assert.Contains ("window TaskMenu: \"Bakery\" \"20\"", output);
		Assert.Contains ("window Bank: \"Rubies\"", output);
		// 15 - 10 leaves 5 rubies, shown on both screens after the first slot; the second slot's
		// 20 is not taken.
		Assert.Equal (2, Count (output, "Rubies 5 |"));
		// The bought slot is saved, and a second run still asks 20 for the next one.
		Assert.Contains ("\"slots\":3", File.ReadAllText (Path.Combine (data, "user_entities.txt")));
		Assert.Contains ("\"20\"  buttons: TaskMenu/Current/SpeedUp, TaskMenu/Queue/Extend", HostRun.Run (data, "tap bakery", "wait 1", "screen"));
	}

	[Fact]
	public void TheSlotPriceDoublesAndTheButtonGoesAtTheBakerysLastSlot ()
	{
		// 70 rubies pay 10 and then 20, leaving 40, and then the next slot's 40, leaving 0.
		string output = HostRun.Run (Farm (Coins (100, 70)), "tap bakery", "wait 1", "click TaskMenu/Queue/Extend",
			"click TaskMenu/Queue/Extend", "screen", "click TaskMenu/Queue/Extend", "wait 1", "screen");
		Assert.Contains ("Rubies 40 |", output);
		Assert.Contains ("window TaskMenu: \"Bakery\" \"40\"  buttons: TaskMenu/Queue/Extend", output);
		Assert.Contains ("Rubies 0 |", output);
		// After the last slot is bought, the title line ends with no buttons.
		Assert.Matches ("window TaskMenu: \"Bakery\"\r?\n", output);
	}

	[Fact]
	public void TheOfferWallInTheBankGrantsNothingWithABalanceOfNothing ()
	{
		string output = HostRun.Run (Farm (Coins (100, 10)), "click BuyRubies", "wait 1", "click Bank/OfferWallButton", "wait 1", "screen");
		Assert.Contains ("\"Free rubies\" \"X\"  buttons:", output);
		Assert.Contains ("Tapjoy: ShowOffers()", output);
		// With a balance of nothing, no points are spent and the rubies stay at 10.
		Assert.Contains ("Tapjoy: GetTapPoints() -> 0", output);
		Assert.DoesNotContain ("SpendTapPoints", output);
		Assert.Contains ("Coins 100 | Rubies 10", output);
	}
}
