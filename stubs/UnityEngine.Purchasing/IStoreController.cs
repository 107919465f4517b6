// Stand-in for UnityEngine.Purchasing.IStoreController (Unity IAP; no store can be reached here,
// so nothing implements it).
namespace UnityEngine.Purchasing
{
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }
}
