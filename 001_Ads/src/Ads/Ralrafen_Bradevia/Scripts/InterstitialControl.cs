using UnityEngine;

//Interstitial ads, shown through Chartboost. ShowDoubleAd(n) and ShowNoiAd(n) show one on every n-th call
//of that method (one count for each); ShowAd and ShowDoubleAd() on every call.
public class InterstitialControl
{
	static int doubleCalls = 0;
	static int noiCalls = 0;

	public static void ShowAd() {
		ChartBoostAndroid.showInterstitial();
	}

	public static void ShowDoubleAd() {
		ShowAd();
	}

	public static void ShowDoubleAd(int each) {
		showEvery(ref doubleCalls, each);
	}

	public static void ShowNoiAd(int each) {
		showEvery(ref noiCalls, each);
	}

	static void showEvery(ref int calls, int each) {
		calls++;
		if( calls % each == 0 )
			ShowAd();
	}
}
