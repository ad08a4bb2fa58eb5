// Stand-in for Prime31's Chartboost plug-in for Android (ChartBoostAndroid, ChartBoostAndroidManager). No ad is
// fetched or shown: what the game asks for is recorded in calls, in order. The ad service answers on a later frame:
// with no network the more-apps page fails to load; shown, it has nothing to show and closes at once.
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public static class ChartBoostAndroid {
	public static readonly List<string> calls = new List<string>();

	public static void cacheMoreApps() {
		calls.Add("cacheMoreApps");
		if (Offline) AbstractManager.Answer(ChartBoostAndroidManager.FailMoreApps);
	}

	public static void showMoreApps() {
		calls.Add("showMoreApps");
		AbstractManager.Answer(Offline ? ChartBoostAndroidManager.FailMoreApps : (Action)(() => ChartBoostAndroidManager.FinishMoreApps("closed")));
	}

	/// <summary>
	/// Only records the call; Prime31's plug-in shows a Chartboost interstitial.
	/// </summary>
	public static void showInterstitial() => calls.Add("showInterstitial");

	static bool Offline => Application.internetReachability == NetworkReachability.NotReachable;

	internal static void Reset() {
		calls.Clear();
		ChartBoostAndroidManager.Reset();
	}
}

public static class ChartBoostAndroidManager {
	public static event Action<string> didFinishMoreAppsEvent;
	public static event Action didFailToLoadMoreAppsEvent;

	internal static void FinishMoreApps(string status) => didFinishMoreAppsEvent?.Invoke(status);
	internal static void FailMoreApps() => didFailToLoadMoreAppsEvent?.Invoke();
	internal static void Reset() {
		didFinishMoreAppsEvent = null;
		didFailToLoadMoreAppsEvent = null;
	}
}
