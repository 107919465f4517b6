// Stand-in for UnityEngine.Purchasing.ProductType (Unity IAP; no store can be reached here).
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }
}
