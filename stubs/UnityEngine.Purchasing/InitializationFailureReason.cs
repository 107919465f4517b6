// Stand-in for UnityEngine.Purchasing.InitializationFailureReason (Unity IAP; no store here).
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }
}
