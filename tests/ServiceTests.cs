/*
 * Tests ad, sign-in and store-front services against fake platform libraries: interstitial
 * counting, Game Center sign-in retries, Heyzap start-up and leaderboard names, and More Games
 * caching. Count and Logged tally exact matches in the recorded ChartBoost calls and in the host
 * log.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ServiceTests : GameTest {
	static int Count(string call) => ChartBoostAndroid.calls.Count(c => c == call);
	static int Logged(string line) => Host.log.Count(l => l == line);

	[Fact]
	public void InterstitialsShowOnEveryNthCallOfEachMethod() {
		// Zeroing the static counters makes each method count from scratch for the calls below.
		SetStatic(typeof(InterstitialControl), "doubleCalls", 0);
		SetStatic(typeof(InterstitialControl), "noiCalls", 0);
		// The first pair shows two ads; with a step of 2 the next pair shows none and the pair
		// after that shows one each, so each method keeps its own count.
		InterstitialControl.ShowAd();
		InterstitialControl.ShowDoubleAd();
		Assert.Equal(2, Ads);
		InterstitialControl.ShowDoubleAd(2);
		InterstitialControl.ShowNoiAd(2);
		Assert.Equal(2, Ads);
		InterstitialControl.ShowDoubleAd(2);
		InterstitialControl.ShowNoiAd(2);
		Assert.Equal(4, Ads);
	}

	[Fact]
	public void GameCenterSignsInRetryingEveryFiveSeconds() {
		Scenes.Make<GameCenter>("GameCenter").Leaderboard = "points";
		Scenes.Wake();
		// Five seconds bring one failed sign-in and two more seconds a second one, matching
		// retries five seconds apart.
		Host.Step(1, 5);
		Assert.Equal(1, Logged("Authentication failed"));
		Host.Step(1, 2);
		Assert.Equal(2, Logged("Authentication failed"));
		// Once the fake user signs in, no more failures are logged, and one success appears
		// followed by the user details.
		Social.localUser.SignIn("Nemo", "42");
		Host.Step(1, 10);
		Assert.Equal(2, Logged("Authentication failed"));
		Assert.Equal(1, Logged("Authentication successful"));
		Assert.StartsWith("Username: Nemo\nUser ID: 42", Host.log.Last());
		// A second GameCenter is removed after one step, while the leaderboard id set on the first
		// stays in the static.
		GameCenter copy = Scenes.Make<GameCenter>("Copy");
		Scenes.Wake();
		Host.Step(1);
		Assert.False(copy);
		Assert.Equal("points", GameCenter.LeaderboardID);
	}

	[Fact]
	public void HeyzapLoadsAfterThreeSecondsThenChecksInAndNamesLeaderboards() {
		SetStatic(typeof(HeyZapControl), "initialized", false);
		HeyZapControl heyzap = Scenes.Make<HeyZapControl>("HeyZap");
		heyzap.leaderboards = new[] { "points", "stars" };
		GameObject button = Scenes.Button("heyzap", heyzap.transform).gameObject;
		button.AddComponent<exSprite>();
		Scenes.Wake();
		Assert.False(button.activeSelf);
		HeyZapControl.Show();
		Click("heyzap");
		// For 2.9 seconds no library call is made, and the earlier click records nothing; 0.2 s
		// more crosses three seconds so load runs, and the next click prompts a check-in.
		Host.Step(0.1f, 29);
		Assert.Empty(HeyzapLib.calls);
		Host.Step(0.1f, 2);
		Click("heyzap");
		Assert.Equal(new[] { "load", "promptCheckin" }, HeyzapLib.calls);
		Assert.Equal("stars", HeyZapControl.GetLeaderboardID(1));
		// Index 2 is past the two names, so null comes back and a not-found line is logged.
		Assert.Null(HeyZapControl.GetLeaderboardID(2));
		Assert.Equal("Leaderboard not found", Host.log.Last());
		HeyZapControl.Hide();
		Assert.False(button.activeSelf);
		// After a scene change the same HeyZapControl survives and no copy is added.
		Load("menu");
		Assert.True(heyzap);
		Assert.Single(Object.FindObjectsOfType(typeof(HeyZapControl)));
	}

	[Fact]
	public void MoreGamesCachesShowsAndRetries() {
		Load("menu");
		// Loading the menu twice still leaves one MoreGames and a single cache call.
		Load("menu");
		Assert.Single(Object.FindObjectsOfType(typeof(MoreGames)));
		Assert.Equal(1, Count("cacheMoreApps"));
		Click("moregames");
		Host.Step(0.1f, 5);
		Assert.Equal(1, Count("showMoreApps"));
		Assert.Equal(1, Count("cacheMoreApps"));
		Host.Step(0.1f, 10);
		Assert.Equal(2, Count("cacheMoreApps"));
		// Offline, no new cache call happens in the next 4.5 s, and one more comes in the second
		// after that.
		Application.internetReachability = NetworkReachability.NotReachable;
		Click("moregames");
		Host.Step(0.1f, 45);
		Assert.Equal(2, Count("cacheMoreApps"));
		Host.Step(0.1f, 10);
		Assert.Equal(3, Count("cacheMoreApps"));
	}
}
