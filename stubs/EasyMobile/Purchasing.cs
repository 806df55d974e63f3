// Stand-in for the Unity IAP types the billing stand-in hands out: a product's store price
// (ProductMetadata) and the receipts of a paid purchase (Google Play, Apple).
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public string localizedPriceString { get; }
        public decimal localizedPrice { get; }
        public string isoCurrencyCode { get; }
        internal ProductMetadata(string priceString, decimal price, string currency)
        {
            localizedPriceString = priceString; localizedPrice = price; isoCurrencyCode = currency;
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class GooglePlayReceipt
    {
        public string productID { get; }
        internal GooglePlayReceipt(string productID) { this.productID = productID; }
    }

    public class AppleInAppPurchaseReceipt
    {
        public string productID { get; }
        internal AppleInAppPurchaseReceipt(string productID) { this.productID = productID; }
    }
}
