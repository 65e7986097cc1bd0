// Stand-in for the iOS StoreKit billing plugin (StoreKitManager, StoreKitBinding, StoreKitTransaction,
// StoreKitProduct, StoreKitDownload): nothing is paid; the requested products are listed, no transaction is saved, every
// purchase fails.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StoreKitManager : MonoBehaviour
{
	public static event Action<StoreKitTransaction> productPurchaseAwaitingConfirmationEvent;
	public static event Action<StoreKitTransaction> purchaseSuccessfulEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> receiptValidationFailedEvent;
	public static event Action<string> receiptValidationRawResponseReceivedEvent;
	public static event Action receiptValidationSuccessfulEvent;
	public static event Action<List<StoreKitProduct>> productListReceivedEvent;
	public static event Action<string> productListRequestFailedEvent;
	public static event Action<string> restoreTransactionsFailedEvent;
	public static event Action restoreTransactionsFinishedEvent;
	public static event Action<List<StoreKitDownload>> paymentQueueUpdatedDownloadsEvent;

	internal static void OnProductListReceived(List<StoreKitProduct> products)
	{
		if (productListReceivedEvent != null) productListReceivedEvent(products);
	}

	internal static void OnPurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(error);
	}

	internal static void OnRestoreTransactionsFinished()
	{
		if (restoreTransactionsFinishedEvent != null) restoreTransactionsFinishedEvent();
	}
}

public static class StoreKitBinding
{
	public static List<StoreKitTransaction> getAllSavedTransactions() { return new List<StoreKitTransaction>(); }

	public static void requestProductData(string[] productIdentifiers)
	{
		// In this stub, productListReceivedEvent fires inside this call, before it returns, and
		// each product has only its identifier, so title, description and formattedPrice stay
		// null. The native plugin answers later through a message to StoreKitManager and fills
		// those fields from the store.
		StoreKitManager.OnProductListReceived(productIdentifiers.Select(p => new StoreKitProduct { productIdentifier = p }).ToList());
	}

	public static void purchaseProduct(string productIdentifier, int quantity)
	{
		StoreKitManager.OnPurchaseFailed("Not paid: " + productIdentifier);
	}

	public static void restoreCompletedTransactions() { StoreKitManager.OnRestoreTransactionsFinished(); }
}

public class StoreKitTransaction
{
	public string productIdentifier;
	public int quantity;

	public override string ToString() { return string.Format("[StoreKitTransaction {0} x{1}]", productIdentifier, quantity); }
}

public class StoreKitProduct
{
	public string productIdentifier;
	public string title;
	public string description;
	public string formattedPrice;

	public override string ToString() { return string.Format("[StoreKitProduct {0}]", productIdentifier); }
}

public class StoreKitDownload
{
}
