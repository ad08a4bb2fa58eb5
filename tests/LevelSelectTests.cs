/*
 * Tests the level-select scene: the constructor seeds saved progress in PlayerPrefs and loads the
 * menu and then the levels scene, and each test clicks buttons, steps the host clock and checks
 * locks, stars, paging, ads and gold spending. The static page counters are reset first because
 * they are static and would otherwise carry over from an earlier test.
 */
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class LevelSelectTests : GameTest {
	public LevelSelectTests() {
		PageSelector.currPage = PageSelector.lastPage = 0;
		// The p keys sum to the 150 points the total label must show, and the value 2 under 1_1 is
		// what the first test expects to see as two lit stars on level 1.
		PlayerPrefs.SetInt("1_1", 2);
		PlayerPrefs.SetInt("1_2", 0);
		PlayerPrefs.SetInt("p1_1", 120);
		PlayerPrefs.SetInt("p1_2", 30);
		Load("menu");
		Load("levels");
	}

	/// <summary>
	/// Finds a level button by its OnMouseEvents id and returns its LevelControl; First throws if
	/// no button has that id, which fails the test.
	/// </summary>
	static LevelControl Level(string id) => Object.FindObjectsOfType(typeof(OnMouseEvents)).Cast<OnMouseEvents>().First(b => b.id == id).GetComponent<LevelControl>();

	[Fact]
	public void SavedProgressUnlocksLevelsShowsStarsAndTotal() {
		Assert.False(Level("1").locked.gameObject.activeSelf);
		Assert.False(Level("2").locked.gameObject.activeSelf);
		// With these saves only levels 1 and 2 open, so level 3 keeps its lock shown.
		Assert.True(Level("3").locked.gameObject.activeSelf);
		Assert.Equal(new[] { 1, 1, 0 }, Level("1").stars.Select(s => s.index));
		Assert.Equal("Total: 150 pts", Find<PageSelector>().total.text);
	}

	[Fact]
	public void PagesTurnWithinBoundsOnceTheButtonsUnlock() {
		PageSelector selector = Find<PageSelector>();
		Click("next");
		Host.Step(0.1f);
		Assert.Equal(0, PageSelector.currPage);
		Assert.False(selector.prevButton.activeSelf);
		// The first next click came before this 3-second wait and left the page at 0, so the
		// buttons only unlock after the wait.
		Host.Step(0.1f, 30);
		Click("next");
		Host.Step(0.1f);
		Assert.True(selector.prevButton.activeSelf && selector.nextButton.activeSelf);
		Click("next");
		Host.Step(0.1f);
		Assert.False(selector.nextButton.activeSelf);
		// On the last page a further next click leaves currPage at 2, so paging stops at its
		// bound.
		Click("next");
		Assert.Equal(2, PageSelector.currPage);
		Click("prev");
		Assert.Equal(1, PageSelector.currPage);
	}

	[Fact]
	public void BackShowsAnAdAndLoadsTheMenuAsEscapeDoes() {
		Host.Step(0.1f, 30);
		Click("back");
		Assert.Equal("showInterstitial", ChartBoostAndroid.calls.Last());
		Host.Step(0.1f);
		Assert.Equal("menu", Application.loadedLevelName);
		Load("levels");
		Host.Press(KeyCode.Escape);
		Host.Step(0.1f);
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void AnUnlockedLevelCostsTwoGoldFadesAndLoadsItsPage() {
		Host.Step(0.1f, 30);
		// Level 3 is locked, so clicking it leaves the 20 starting gold untouched; level 2 then
		// costs 2, giving 18.
		Click("3");
		Assert.Equal(20, Collector.Get());
		Click("2");
		Assert.Equal(18, Collector.Get());
		Assert.Equal(2, PageControl.levelNumber);
		Host.Step(0.1f, 20);
		Assert.Equal("mundo1", Application.loadedLevelName);
		// The fade object is gone once the new scene has loaded.
		Assert.False(Find<FadeControl>());
	}

	[Fact]
	public void ALevelIsRefusedWithTooLittleGold() {
		Host.Step(0.1f, 30);
		// Spending 19 of 20 leaves 1, below the 2-gold cost, so the click neither spends gold nor
		// leaves the levels scene.
		Collector.Spend(19);
		Click("1");
		Host.Step(0.1f, 20);
		Assert.Equal(1, Collector.Get());
		Assert.Equal("levels", Application.loadedLevelName);
	}
}
