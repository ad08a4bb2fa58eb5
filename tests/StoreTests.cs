/*
 * Tests gold and in-app purchases. GoldTests start a Collector by hand to check the starting
 * amount, spending, saving across runs, and free gold that arrives over time or after a pause.
 * StoreTests drive StoreControl with a fake Google billing library whose products and paid answers
 * are set before the menu opens, then check gold, logs, callbacks, the purchase dialog and
 * restored items.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GoldTests : GameTest {
	/// <summary>
	/// smallInterval is set before Wake so the collector starts with it; the free-gold test passes
	/// 1.
	/// </summary>
	static void StartCollector(int smallInterval = 10) {
		Scenes.Make<Collector>("Collector").smallInterval = smallInterval;
		Scenes.Wake();
	}

	[Fact]
	public void GoldStartsAt20IsSpentAddedDrawnAndKeptForTheNextRun() {
		// A fresh temp path with no file behind it makes Host.Reset start from empty prefs saved
		// to that path, so the second Reset reloads the saved 23.
		string file = Path.GetTempFileName();
		File.Delete(file);
		Host.Reset(file);
		StartCollector();
		Assert.Equal(20, Collector.Get());
		// Spending 2 of 20 leaves 18, too few for 19, so that spend is refused; adding 5 gives 23,
		// which the drawn labels must show.
		Assert.True(Collector.Spend(2));
		Assert.False(Collector.Spend(19));
		Collector.Add(5);
		Host.Step(0.1f);
		Assert.Contains("23", Host.labels);
		Host.Reset(file);
		StartCollector();
		File.Delete(file);
		Assert.Equal(23, Collector.Get());
	}

	[Fact]
	public void FreeGoldComesEverySmallIntervalUpToTen() {
		PlayerPrefs.SetInt("Gold", 8);
		StartCollector(1);
		// With smallInterval 1, 30 s bring nothing and 61 s bring one gold; three more minutes
		// stop at 10.
		Host.Step(30);
		Assert.Equal(8, Collector.Get());
		Host.Step(31);
		Assert.Equal(9, Collector.Get());
		Host.Step(60, 3);
		Assert.Equal(10, Collector.Get());
	}

	[Fact]
	public void TwentyMinutesInTheBackgroundBringFreeGold() {
		PlayerPrefs.SetInt("Gold", 8);
		StartCollector();
		Collector collector = Find<Collector>();
		collector.SendMessage("OnApplicationPause", true);
		// Pulls the private pause time back 20 minutes, so resuming sees 20 minutes away and adds
		// one gold to the 8.
		FieldInfo pauseTime = typeof(Collector).GetField("pauseTime", BindingFlags.Instance | BindingFlags.NonPublic);
		pauseTime.SetValue(collector, (long)pauseTime.GetValue(collector) - 20 * 60);
		collector.SendMessage("OnApplicationPause", false);
		Assert.Equal(9, Collector.Get());
	}

	[Fact]
	public void OfflineAtMostTwoFreeGoldComeAtOnce() {
		Application.internetReachability = NetworkReachability.NotReachable;
		PlayerPrefs.SetInt("Gold", 0);
		// DateTime ticks are 100 ns, so dividing by 600000000 counts minutes; the saved time is
		// 300 minutes ago, yet offline only 2 gold arrive.
		PlayerPrefs.SetString("Time", (DateTime.Now.Ticks / 600000000 - 300).ToString());
		StartCollector();
		Assert.Equal(2, Collector.Get());
	}
}

public class StoreTests : GameTest {
	/// <summary>
	/// Loads the menu, can replace the store's Android public key before stepping, and then steps
	/// 0.3 s so the store can start; tests where billing must not start pass an empty key.
	/// </summary>
	static void OpenMenu(string publicKey = null) {
		Load("menu");
		if (publicKey != null) Find<StoreControl>().androidPublicKey = publicKey;
		Host.Step(0.1f, 3);
	}

	[Fact]
	public void AnUnpaidPurchaseFailsThenTheDialogClosesAndTheButtonsComeBackWithAnAd() {
		OpenMenu();
		int ads = Ads;
		// With no paid answer the purchase fails, and the stars click while the dialog is open is
		// ignored, so the panel stays at 1.4.
		Click("purchase");
		Click("stars");
		Host.Step(0.1f, 3);
		Assert.True(StoreControl.isVisible());
		Assert.Equal(20, Collector.Get());
		Assert.Equal("Purchase failed: 'gold_100'", Host.log.Last());
		Assert.Equal(1.4f, Find<MenuControl>().starsPanel.x);
		// Six more seconds close the dialog, which shows one ad and lets the stars button work
		// again.
		Host.Step(0.1f, 60);
		Assert.False(StoreControl.isVisible());
		Assert.Equal(ads + 1, Ads);
		Click("stars");
		Host.Step(0.1f);
		Assert.True(Find<MenuControl>().starsPanel.x < 1.4f);
	}

	[Fact]
	public void APaidPurchaseAddsTheProductsAmount() {
		GoogleIAB.Publish("gold_100", "100 gold", "A bag of gold", "$0.99");
		GoogleIAB.AnswerPaid();
		OpenMenu();
		Click("purchase");
		Host.Step(0.1f, 3);
		// The published gold_100 product adds 100 to the starting 20.
		Assert.Equal(120, Collector.Get());
	}

	[Fact]
	public void WithoutBillingAPurchaseFailsAfterTheTimeout() {
		OpenMenu("");
		int state = -1;
		// With an empty key billing never starts; the callback stays unset for 59 s and gets FAIL
		// once 60 s have passed.
		StoreControl.Purchase("Gold100", s => state = s);
		Host.Step(1, 59);
		Assert.Equal(-1, state);
		Host.Step(1, 2);
		Assert.Equal(StoreControl.FAIL, state);
	}

	[Fact]
	public void APurchaseWaitsForBillingThatStartsOnALaterTry() {
		GoogleIAB.Publish("gold_100", "100 gold", "A bag of gold", "$0.99");
		GoogleIAB.AnswerPaid();
		OpenMenu("");
		Click("purchase");
		// Setting the key after the click lets a later billing try start, and the waiting purchase
		// completes within 6 s.
		Find<StoreControl>().androidPublicKey = "the key";
		Host.Step(0.1f, 60);
		Assert.Equal(120, Collector.Get());
	}

	[Fact]
	public void AProductNotInTheStoreFails() {
		OpenMenu();
		int state = -1;
		StoreControl.Purchase("Diamonds", s => state = s);
		Host.Step(0.1f, 3);
		Assert.Contains("Error: Product Name 'Diamonds' not found.", Host.log);
		Assert.Equal(StoreControl.FAIL, state);
	}

	[Fact]
	public void GoldInfoShowsItsAmountThenTheStoresPrice() {
		// Before the store's prices arrive the price label shows 0.99; 1.2 s later it shows the
		// published price exactly as given.
		GoogleIAB.Publish("gold_100", "100 gold", "A bag of gold", "1,99 €");
		Load("menu");
		Host.Step(0.1f);
		exSpriteFont[] labels = Find<GoldInfo>().GetComponentsInChildren(typeof(exSpriteFont)).Cast<exSpriteFont>().ToArray();
		Assert.Equal(new[] { "100", "0.99" }, labels.Select(l => l.text));
		Host.Step(0.1f, 12);
		Assert.Equal("1,99 €", labels[1].text);
	}

	[Fact]
	public void RestoreGivesTheOwnedNonConsumables() {
		StoreControl store = Scenes.Make<StoreControl>("Store");
		store.androidPublicKey = "the key";
		store.productsID = new[] {
			new StoreProduct { name = "Gold", googleID = "gold" },
			new StoreProduct { name = "NoAds", googleID = "no_ads", consumable = false } };
		Scenes.Wake();
		GoogleIAB.Publish("gold", "Gold", "", "$1");
		GoogleIAB.Publish("no_ads", "No ads", "", "$2");
		Host.Step(0.1f, 3);
		StoreProduct[] restored = null;
		// Before any purchase, restore yields an empty array rather than null.
		StoreControl.RestorePurchases(p => restored = p);
		Host.Step(0.1f, 80);
		Assert.Empty(restored);
		GoogleIAB.AnswerPaid();
		foreach (string product in new[] { "NoAds", "Gold" }) {
			StoreControl.Purchase(product, null);
			Host.Step(0.1f, 80);
		}
		StoreControl.RestorePurchases(p => restored = p);
		Host.Step(0.1f, 2);
		Assert.Equal("NoAds", restored.Single().name);
	}
}
