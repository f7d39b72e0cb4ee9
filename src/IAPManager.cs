/*
 * Buys a product by its id through Store.Purchase. The static OnPurchaseSuccess event is raised
 * with that id only when the purchase reports success; a failed purchase is only logged.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys the Constant.IAP_ITEM products from the store.
/// </summary>
public class IAPManager : MonoBehaviour
{
    public static event Action<string> OnPurchaseSuccess;

    public void BuyProductID(string productId)
    {
        if (!Store.Purchase(productId))
        {
            Debug.Log("Purchase failed: " + productId);
            return;
        }
        if (OnPurchaseSuccess != null)
        {
            OnPurchaseSuccess(productId);
        }
    }
}
