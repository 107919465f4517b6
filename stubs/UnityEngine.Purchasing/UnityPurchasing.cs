// Stand-in for UnityEngine.Purchasing.UnityPurchasing (Unity IAP): no store can be reached from
// this machine, so initialisation fails on the next frame, as it does offline. Nothing here
// grants a product.
namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            PlayerLoop.nextFrame.Add(() => listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable));
        }
    }
}
