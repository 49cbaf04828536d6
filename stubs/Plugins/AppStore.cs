// Stand-in for the platform's billing service (the app store behind the game's own IAP class).
// It answers unpaid: every purchase fails unless a test's own call AppStore.MarkPaid(productId)
// has marked that product paid, and a restore returns only the products marked paid. Every
// product's price is defaultPrice. Purchases and restores answer through callbacks on a later frame, as
// a store does (a hidden AppStoreEvents object, kept across scene loads, delivers them).
// AppStore.Reset() clears everything for a test.
using UnityEngine;
using System;
using System.Collections.Generic;

public static class AppStore {

	public static string defaultPrice = "$0.99";

	static List<string> paid = new List<string>();
	static List<Action> answers = new List<Action>();
	static AppStoreEvents events;

	public static void MarkPaid(string productId) {
		if (!paid.Contains(productId)) {
			paid.Add(productId);
		}
	}

	public static void Reset() {
		paid.Clear();
		answers.Clear();
	}

	/// <summary>The localized price of each product id.</summary>
	public static Dictionary<string, string> RequestProducts(string[] productIds) {
		Dictionary<string, string> result = new Dictionary<string, string>();
		foreach (string id in productIds) {
			if (id == null) continue;
			result[id] = defaultPrice;
		}
		return result;
	}

	/// <summary>Answers (productId, paid) on a later frame.</summary>
	public static void Purchase(string productId, Action<string, bool> callback) {
		bool isPaid = productId != null && paid.Contains(productId);
		Answer(delegate { callback(productId, isPaid); });
	}

	/// <summary>Answers the products marked paid on a later frame.</summary>
	public static void RestorePurchases(Action<List<string>> callback) {
		List<string> restored = new List<string>(paid);
		Answer(delegate { callback(restored); });
	}

	static void Answer(Action answer) {
		answers.Add(answer);
		if (events == null) {
			GameObject go = new GameObject("AppStoreEvents");
			UnityEngine.Object.DontDestroyOnLoad(go);
			events = go.AddComponent<AppStoreEvents>();
		}
	}

	internal static void DeliverAnswers() {
		if (answers.Count == 0) return;
		List<Action> now = new List<Action>(answers);
		answers.Clear();
		foreach (Action answer in now) {
			answer();
		}
	}
}

public class AppStoreEvents : MonoBehaviour {
	void Update() {
		AppStore.DeliverAnswers();
	}
}
