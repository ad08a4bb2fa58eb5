/*
 * Tests the main menu scene, which is loaded and stepped once before each test: play disables the
 * buttons and loads levels, the first menu shows one interstitial, the stars panel slides, and
 * ranking opens the leaderboards.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {
	public MenuTests() {
		Load("menu");
		Host.Step(0.1f);
	}

	[Fact]
	public void PlayDisablesTheButtonsHidesHeyzapAndMoreGamesAndLoadsLevels() {
		exViewportPosition panel = Find<MenuControl>().starsPanel;
		GameObject heyzapButton = Find<HeyZapControl>().GetComponentInChildren(typeof(exSprite)).gameObject, moreGames = Find<MoreGames>().gameObject;
		Assert.True(heyzapButton.activeSelf && moreGames.activeSelf);
		Click("play");
		// The stars click comes after play and must be ignored, so the panel stays at 1.4.
		Click("stars");
		Assert.False(heyzapButton.activeSelf || moreGames.activeSelf);
		Host.Step(0.1f);
		Assert.Equal(1.4f, panel.x);
		Assert.Equal("levels", Application.loadedLevelName);
	}

	[Fact]
	public void TheFirstMenuShowsOneInterstitialAndEscapeQuits() {
		// Clearing the static flag makes the next menu load count as the first, so exactly one ad
		// shows and the second load adds none.
		SetStatic(typeof(MenuControl), "initialAds", false);
		int ads = Ads;
		Load("menu");
		Host.Step(0.1f);
		Assert.Equal(ads + 1, Ads);
		Load("menu");
		Host.Step(0.1f);
		Assert.Equal(ads + 1, Ads);
		Assert.False(Host.quit);
		Host.Press(KeyCode.Escape);
		Host.Step(0.1f);
		Assert.True(Host.quit);
	}

	[Fact]
	public void StarsPanelSlidesInAndOut() {
		exViewportPosition panel = Find<MenuControl>().starsPanel;
		Assert.Equal(1.4f, panel.x);
		Click("stars");
		Host.Step(0.1f, 20);
		// After 2 seconds the panel has eased to about 1, and a second click brings it back close
		// to 1.4.
		Assert.InRange(panel.x, 1, 1.01f);
		Click("stars");
		Host.Step(0.1f, 20);
		Assert.InRange(panel.x, 1.39f, 1.4f);
	}

	[Fact]
	public void RankingOpensTheLeaderboardsAndShowsAnAd() {
		int ads = Ads;
		Click("ranking");
		Assert.Equal("showLeaderboards", HeyzapLib.calls.Last());
		Assert.Equal(ads + 1, Ads);
	}
}
