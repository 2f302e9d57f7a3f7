/*
 * Each buy asks Store for one product and changes DataManager only inside the callback, when paid
 * is true. An unpaid answer changes nothing.
 */
using Billing;
using UnityEngine;

/// <summary>
/// Buys through the store; a purchase takes effect only once it is paid.
/// </summary>
public class Purchaser : MonoBehaviour
{
    private const string Gold100ProductId = "gold_100";
    private const string NoAdsProductId = "no_ads";

    public void Buy100Gold()
    {
        Store.Purchase(Gold100ProductId, paid =>
        {
            if (paid)
            {
                DataManager.Instance.GoldCoins += GameSettings.GoldInappAmount;
                // The null check lets gold be added in a scene that has no coin display.
                if (GoldCoinsDisplayer.Instance != null)
                {
                    GoldCoinsDisplayer.Instance.UpdateAmount();
                }
            }
        });
    }

    public void BuyNoAds()
    {
        Store.Purchase(NoAdsProductId, paid =>
        {
            if (paid)
            {
                DataManager.Instance.IsNoAds = true;
            }
        });
    }
}
