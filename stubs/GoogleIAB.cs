// Stand-in for the Google Play in-app billing plug-in. No store is reached and it answers unpaid:
// a purchase fails unless a test's own call has marked the product paid. Its reports are events,
// raised a frame later, as the real service answers later.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB
{
    public static event Action billingSupportedEvent;
    public static event Action<List<string>> queryInventorySucceededEvent;
    public static event Action<string> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;

    static readonly List<string> paid = new List<string>();
    static readonly List<string> owned = new List<string>();

    /// <summary>For tests only: the store will take payment for this product.</summary>
    public static void MarkPaidForTest(string productId) => paid.Add(productId);

    public static void init(string publicKey)
    {
        Console.WriteLine("GoogleIAB: init");
        Engine.Later(() => billingSupportedEvent?.Invoke());
    }

    public static void queryInventory(string[] productIds)
    {
        Console.WriteLine("GoogleIAB: queryInventory " + string.Join(",", productIds));
        var found = owned.FindAll(id => Array.IndexOf(productIds, id) >= 0);
        Engine.Later(() => queryInventorySucceededEvent?.Invoke(found));
    }

    public static void purchaseProduct(string productId)
    {
        Console.WriteLine("GoogleIAB: purchaseProduct " + productId);
        if (owned.Contains(productId))
        {
            Console.WriteLine("GoogleIAB: already owned");
            Engine.Later(() => purchaseFailedEvent?.Invoke("Item Already Owned"));
        }
        else if (paid.Contains(productId))
        {
            owned.Add(productId);
            Console.WriteLine("GoogleIAB: purchased " + productId);
            Engine.Later(() => purchaseSucceededEvent?.Invoke(productId));
        }
        else
        {
            Console.WriteLine("GoogleIAB: purchase failed");
            Engine.Later(() => purchaseFailedEvent?.Invoke("Purchase failed"));
        }
    }
}
