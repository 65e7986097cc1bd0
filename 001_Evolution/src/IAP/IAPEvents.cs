using UnityEngine;
using Evolution.IndianHunter.Types;
namespace Evolution.IAP
{
    /// <summary>
    /// Delegate used to signal if a purchase request has been processed
    /// successfully.
    /// </summary>
    public delegate void ProductSuccessfullyPurchasedEventHandler(IAPIdentifier productIdentifier, int quantity);
		
	/// <summary>
	/// Takes no arguments, so handlers learn nothing about the received list.
	/// </summary>
	public delegate void ProductListReceivedFromServerEventHandler();
		
	/// <summary>
	/// Cancellation and failure have separate delegates with the same string reason parameter.
	/// </summary>
	public delegate void ProductPurchaseCancelledEventHandler(string reason);
		
	public delegate void ProductPurchaseFailedEventHandler(string reason);
}
