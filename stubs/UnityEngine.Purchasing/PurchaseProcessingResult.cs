// Stand-in for UnityEngine.Purchasing.PurchaseProcessingResult (Unity IAP; no store here).
namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }
}
