// Stand-in for the app store's billing service. It is not rebuilt: every purchase is answered as
// not paid, unless a test's own call sets AnswersPaid.
using System;
using UnityEngine;

public static class BillingService
{
    public static bool AnswersPaid;

    public static void Purchase(string productId, Action<string, bool> onResult)
    {
        Debug.Log("[billing] purchase asked: " + productId);
        onResult(productId, AnswersPaid);
    }
}
