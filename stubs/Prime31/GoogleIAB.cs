// Stand-in for Prime31's Google Play billing plug-in for Android (GoogleIAB). No store is reached. It knows only the
// products that a test publishes in its catalogue (the store's console), and it answers unpaid: every purchase fails
// and nothing is owned, unless a test's own call to AnswerPaid makes it answer paid. Billing starts only with a
// public key. Answers arrive on a later frame, through the plug-in's manager.
using System;
using System.Collections.Generic;
using System.Linq;
using Prime31;

public class GoogleSkuInfo {
	public string productId, title, description, price;
}

public static class GoogleIAB {
	static readonly Dictionary<string, GoogleSkuInfo> catalogue = new Dictionary<string, GoogleSkuInfo>();
	static readonly List<string> owned = new List<string>();
	static bool paid, started;

	public static void Publish(string productId, string title, string description, string price) =>
		catalogue[productId] = new GoogleSkuInfo { productId = productId, title = title, description = description, price = price };

	public static void AnswerPaid() => paid = true;

	public static void init(string publicKey, Action<bool> billingSupported) {
		bool supported = started = publicKey != "";
		AbstractManager.Answer(() => billingSupported(supported));
	}

	// The owned products and the store's details of those on sale, among the IDs asked; nulls when billing has not started.
	public static void queryInventory(string[] productIds, Action<List<string>, List<GoogleSkuInfo>> answer) =>
		AbstractManager.Answer(() => {
			if (started) answer(owned.Where(productIds.Contains).ToList(), productIds.Where(catalogue.ContainsKey).Select(id => catalogue[id]).ToList());
			else answer(null, null);
		});

	// Answers the product ID bought, or null: failed or cancelled.
	public static void purchaseProduct(string productId, Action<string> answer) =>
		AbstractManager.Answer(() => {
			bool bought = started && paid && catalogue.ContainsKey(productId);
			if (bought) owned.Add(productId);
			answer(bought ? productId : null);
		});

	public static void consumeProduct(string productId) => owned.Remove(productId);
	public static void unbindService() => started = false;

	internal static void Reset() {
		catalogue.Clear();
		owned.Clear();
		paid = started = false;
	}
}
