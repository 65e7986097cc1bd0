using UnityEngine;
using Evolution.IndianHunter.Types;
namespace Evolution.IAP
{
    /// <summary>
    /// Used to idfiy special item within the shop.
    /// It is better to use boolean calls to actual Unity Shop, PlayerManagement and Game-Manager.
    /// </summary>
    public enum PurchaseManagementIdentifier
    {
        /// <summary>
        /// Trailing comma lets entries be appended without editing this line.
        /// </summary>
        RestoreTransactions,
    }
}
