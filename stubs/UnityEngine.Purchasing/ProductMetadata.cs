// Stand-in for UnityEngine.Purchasing.ProductMetadata (Unity IAP; no store can be reached here).
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public string localizedPriceString = "";
    }
}
