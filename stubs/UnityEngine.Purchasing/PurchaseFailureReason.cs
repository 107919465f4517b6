// Stand-in for UnityEngine.Purchasing.PurchaseFailureReason (Unity IAP; no store here).
namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        Unknown
    }
}
