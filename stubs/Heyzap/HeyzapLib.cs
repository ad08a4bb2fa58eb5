// Stand-in for the Heyzap SDK (HeyzapLib): no Heyzap service is reached here. What the game asks of it
// (load, check-in, leaderboards, scores) is recorded in calls, in order.
using System.Collections.Generic;

public static class HeyzapLib {
	public static readonly List<string> calls = new List<string>();

	public static void load(bool showCheckinPrompt) => calls.Add("load");
	public static void promptCheckin() => calls.Add("promptCheckin");
	public static void showLeaderboards() => calls.Add("showLeaderboards");
	public static void submitScore(string score, string displayScore, string leaderboardId) =>
		calls.Add("submitScore " + score + " " + displayScore + " " + leaderboardId);
}
