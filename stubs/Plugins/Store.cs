// Stand-in for the billing service: no purchase completes here. It answers unpaid, unless a
// test's own call sets Pays.
using System;
using UnityEngine;

namespace Billing
{
    public static class Store
    {
        public static bool Pays;

        public static void Purchase(string productId, Action<bool> onResult)
        {
            Debug.Log($"Store: {productId} {(Pays ? "paid" : "not paid")}");
            onResult(Pays);
        }
    }
}
