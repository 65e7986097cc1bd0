// Stand-in for the Android Google In-App Billing plugin (GoogleIABManager, GoogleIAB, GooglePurchase, GoogleSkuInfo):
// nothing is paid. The inventory lists the requested products and owns none; every purchase fails. Only a test's own
// call to GoogleIAB.MarkOwned makes a product show as owned.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GoogleIABManager : MonoBehaviour
{
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action billingSupportedEvent;

	internal static void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}

	internal static void OnPurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(error);
	}
}

public static class GoogleIAB
{
	private static readonly HashSet<string> _Owned = new HashSet<string>();

	/// <summary>For tests only: the product shows as owned in later inventory queries.</summary>
	public static void MarkOwned(string productId) { _Owned.Add(productId); }

	public static void enableLogging(bool shouldEnable) { }

	public static void init(string publicKey) { }

	public static void queryInventory(string[] skus)
	{
		GoogleIABManager.OnQueryInventorySucceeded(
			skus.Where(s => _Owned.Contains(s)).Select(s => new GooglePurchase { productId = s }).ToList(),
			skus.Select(s => new GoogleSkuInfo { productId = s }).ToList());
	}

	public static void purchaseProduct(string sku)
	{
		GoogleIABManager.OnPurchaseFailed("Not paid: " + sku);
	}
}

public class GooglePurchase
{
	public string productId;

	public override string ToString() { return string.Format("[GooglePurchase {0}]", productId); }
}

public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string description;
	public string price;

	public override string ToString() { return string.Format("[GoogleSkuInfo {0}]", productId); }
}
