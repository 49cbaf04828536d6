using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The game's façade over the platform store (AppStore). A paid purchase is handed out through
/// OnProvideContent(productId), anything else through OnFailedTransaction(productId). The store
/// answers on a later frame, after the caller has marked its purchase or restore as pending.
/// </summary>
public static class IAP {

	public static event Action<string> OnProvideContent;
	public static event Action<string> OnFailedTransaction;

	/// <summary>
	/// Set when a restore hands out a product; Game reads and clears it.
	/// </summary>
	public static bool purchaseRestored;

	/// <summary>
	/// The SaveSystem names of the store's products (see SaveSystem.GetProductIAPIdentifierFromID).
	/// </summary>
	static string[] productNames = new string[] {
		"ProdID_Coin_Doubler",
		"ProdID_Coin_Pack_1",
		"ProdID_Coin_Pack_2",
		"ProdID_Coin_Pack_3",
		"ProdID_Coin_Pack_4",
		"ProdID_Unlock_All_Characters",
		"ProdID_Unlock_All_Costumes",
		"ProdID_Unlock_All_Stages"
	};

	static Dictionary<string, string> localizedPrices;
	// Paid products that came while nobody listened; CheckProductsToProvide hands them out.
	static List<string> productsToProvide = new List<string>();

	public static void LoadProducts () {
		List<string> ids = new List<string>();
		foreach (string name in productNames) {
			ids.Add (SaveSystem.GetProductIAPIdentifierFromID (name));
		}
		localizedPrices = AppStore.RequestProducts (ids.ToArray ());
	}

	public static string GetLocalizedPriceForProductIdentifier (string productId) {
		if (localizedPrices == null) {
			LoadProducts ();
		}
		string price;
		if (productId != null && localizedPrices.TryGetValue (productId, out price)) {
			return price;
		}
		return string.Empty;
	}

	public static void PurchaseProduct (string productId) {
		AppStore.Purchase (productId, OnPurchaseAnswer);
	}

	static void OnPurchaseAnswer (string productId, bool paid) {
		if (paid) {
			ProvideContent (productId);
		} else if (OnFailedTransaction != null) {
			OnFailedTransaction (productId);
		}
	}

	/// <summary>
	/// Hands out again every product bought that is not used up (coin packs are not restored).
	/// With none, OnFailedTransaction(string.Empty) tells the listeners that the restore is over.
	/// </summary>
	public static void RestorePurchases () {
		AppStore.RestorePurchases (OnRestoreAnswer);
	}

	static void OnRestoreAnswer (List<string> productIds) {
		bool restored = false;
		foreach (string productId in productIds) {
			if (IsConsumable (productId)) {
				continue;
			}
			restored = true;
			purchaseRestored = true;
			ProvideContent (productId);
		}
		if (!restored && OnFailedTransaction != null) {
			OnFailedTransaction (string.Empty);
		}
	}

	public static void CheckProductsToProvide () {
		if (OnProvideContent == null) {
			return;
		}
		List<string> products = new List<string>(productsToProvide);
		productsToProvide.Clear ();
		foreach (string productId in products) {
			OnProvideContent (productId);
		}
	}

	static void ProvideContent (string productId) {
		if (OnProvideContent != null) {
			OnProvideContent (productId);
		} else {
			productsToProvide.Add (productId);
		}
	}

	static bool IsConsumable (string productId) {
		foreach (string name in productNames) {
			if (SaveSystem.GetProductIAPIdentifierFromID (name) == productId) {
				return SaveSystem.CheckProductConsumable (name);
			}
		}
		return true;
	}
}
