// Stand-in for UnityEngine.Purchasing.PurchaseEventArgs (Unity IAP; no store can be reached here:
// only a test's own call builds one).
namespace UnityEngine.Purchasing
{
    public class PurchaseEventArgs
    {
        public Product purchasedProduct;

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }
}
