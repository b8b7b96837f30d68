/*
 * Relays the billing service's event reports as Messenger broadcasts that carry no values. Start
 * subscribes four handlers and OnDestroy removes the same four, so the static events keep no
 * handler of a destroyed object. The inventory handler reacts only to the first of
 * InApp.productIDs, and a successful purchase broadcasts ProPurchased whatever product id it
 * carries.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns the billing service's reports into the messages InApp listens to.
/// </summary>
public class InAppMessages : MonoBehaviour
{
    private void Start()
    {
        GoogleIAB.billingSupportedEvent += OnBillingSupported;
        GoogleIAB.queryInventorySucceededEvent += OnInventory;
        GoogleIAB.purchaseSucceededEvent += OnPurchased;
        GoogleIAB.purchaseFailedEvent += OnPurchaseFailed;
    }

    private void OnDestroy()
    {
        GoogleIAB.billingSupportedEvent -= OnBillingSupported;
        GoogleIAB.queryInventorySucceededEvent -= OnInventory;
        GoogleIAB.purchaseSucceededEvent -= OnPurchased;
        GoogleIAB.purchaseFailedEvent -= OnPurchaseFailed;
    }

    private void OnBillingSupported()
    {
        Messenger.Broadcast("BillingSupported");
    }

    private void OnInventory(List<string> ownedProducts)
    {
        // An inventory without that product, empty or not, broadcasts nothing.
        if (ownedProducts.Contains(InApp.productIDs[0]))
        {
            Messenger.Broadcast("ProRestored");
        }
    }

    private void OnPurchased(string productId)
    {
        Messenger.Broadcast("ProPurchased");
    }

    private void OnPurchaseFailed(string error)
    {
        // The store refuses a product bought before as already owned: that restores it.
        if (error.ToLowerInvariant().Contains("already owned"))
        {
            Messenger.Broadcast("PurchasesRestored");
        }
    }
}
