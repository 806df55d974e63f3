// Stand-in for the EasyMobile in-app purchasing module (a billing service). Every purchase answers
// unpaid (PurchaseFailed) on the next frame. Test switch: only a test may set
// InAppPurchasing.TestPays, a function of the product name that says whether that purchase pays
// (null, the default: nothing pays). A paid purchase raises PurchaseCompleted and leaves a receipt
// for the product bought. The store's catalog names each product by its id, with a price in USD.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace EasyMobile
{
    public class IAPProduct
    {
        public string Id { get; }
        internal readonly decimal price;
        internal IAPProduct(string id, decimal price) { Id = id; this.price = price; }
    }

    public static class InAppPurchasing
    {
        /// <summary>Set by a test only: whether a purchase of the named product is paid.</summary>
        public static Func<string, bool> TestPays;

        public static event Action InitializeSucceeded;
        public static event Action<IAPProduct> PurchaseCompleted;
        public static event Action<IAPProduct> PurchaseFailed;

        const string Prices =
            "packagebuyaircraft999 0.99 packagebuyaircraft999_saleoff 0.49 packagebuyaircraft1999 1.99 " +
            "packagebuyaircraft1999_saleoff 0.99 packageofferf100 2.99 packageofferxp55 4.99 " +
            "packagebuygem1 0.99 packagebuygem2 2.99 packagebuygem3 4.99 packagebuygem4 9.99 packagebuygem5 19.99 " +
            "packagebuygem6 49.99 packagebuygem2_saleoff 1.99 packagebuygem3_saleoff 2.99 packagebuygem4_saleoff 4.99 " +
            "packagebuygem5_saleoff 9.99 packagebuygem6_saleoff 24.99 packagecombo_removeads 1.99 " +
            "packagecombo_starterpack 2.99 packagecombo_starterpacksaleoff 1.99 packagecombo_superpower 4.99 " +
            "packagecombo_superpowersaleoff 2.99 packagecombo_ministarterpack099 0.99 " +
            "packagecombo_ministarterpacksaleoff 0.49 packagecombo_powerup 9.99 packagecombo_maxupgrade 9.99 " +
            "packagecombo_maxupgradesaleoff 4.99 packagecombo_normalbox1 0.99 packagecombo_normalbox2 3.99 " +
            "packagecombo_epicbox1 1.99 packagecombo_epicbox2 7.99 packagecombo_spinticket1 0.99 packagecombo_spinticket2 2.99";
        static readonly Dictionary<string, IAPProduct> catalog = new Dictionary<string, IAPProduct>();
        static readonly HashSet<string> paid = new HashSet<string>();

        // The store initializes once per run, answering on the frame after the module is first used.
        static InAppPurchasing()
        {
            var w = Prices.Split(' ');
            for (int i = 0; i < w.Length; i += 2)
                catalog[w[i]] = new IAPProduct(w[i], decimal.Parse(w[i + 1], CultureInfo.InvariantCulture));
            Engine.NextFrame(() => InitializeSucceeded?.Invoke());
        }

        public static void Purchase(string productName)
        {
            if (!catalog.TryGetValue(productName, out var product))
            {
                Debug.LogError("[IAP] no product named " + productName);
                return;
            }
            bool pays = TestPays != null && TestPays(productName);
            Debug.Log($"[IAP] purchase {productName}: {(pays ? "paid" : "unpaid")}");
            if (pays) paid.Add(productName);
            Engine.NextFrame(() => (pays ? PurchaseCompleted : PurchaseFailed)?.Invoke(product));
        }

        /// <summary>No store account owns anything here, so nothing is restored.</summary>
        public static void RestorePurchases() => Debug.Log("[IAP] restore: nothing to restore");

        public static ProductMetadata GetProductLocalizedData(string productName) =>
            catalog.TryGetValue(productName, out var p)
                ? new ProductMetadata("$" + p.price.ToString(CultureInfo.InvariantCulture), p.price, "USD") : null;

        public static GooglePlayReceipt GetGooglePlayReceipt(string productName) =>
            paid.Contains(productName) ? new GooglePlayReceipt(catalog[productName].Id) : null;

        public static AppleInAppPurchaseReceipt GetAppleIAPReceipt(string productName) =>
            paid.Contains(productName) ? new AppleInAppPurchaseReceipt(catalog[productName].Id) : null;
    }
}
