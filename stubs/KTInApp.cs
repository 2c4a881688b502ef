// Stand-in for the KTInApp store billing plugin. It answers unpaid: a purchase fails and a
// restore fails, unless a test's own call has marked the product bought.
using System;
using System.Collections.Generic;

public class KTInApp
{
    internal static KTInApp instance;
    private readonly List<string> bought = new List<string>();

    public event Action<string> KTPurchaseSuccessful;
    public event Action<string> KTPurchaseFailed;
    public event Action<string> KTRestorePurchaseSuccessful;
    public event Action<string> KTRestorePurchaseFailed;

    public static KTInApp SharedController()
    {
        if (instance == null)
        {
            instance = new KTInApp();
        }
        return instance;
    }

    /// <summary>
    /// For tests only: the store counts the product as paid for.
    /// </summary>
    public void MarkBought(string productId)
    {
        bought.Add(productId);
    }

    public void PurchaseProduct(string productId)
    {
        UnityEngine.Debug.Log("Store: purchase of " + productId + " asked");
        if (bought.Contains(productId))
        {
            Raise(KTPurchaseSuccessful, productId);
        }
        else
        {
            Raise(KTPurchaseFailed, "payment not made for " + productId);
        }
    }

    public void RestorePurchases()
    {
        if (bought.Count == 0)
        {
            Raise(KTRestorePurchaseFailed, "no purchases to restore");
        }
        foreach (string productId in bought.ToArray())
        {
            Raise(KTRestorePurchaseSuccessful, productId);
        }
    }

    static void Raise(Action<string> handler, string value)
    {
        if (handler != null)
        {
            handler(value);
        }
    }
}
