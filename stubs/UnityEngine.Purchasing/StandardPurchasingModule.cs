// Stand-in for UnityEngine.Purchasing.StandardPurchasingModule (Unity IAP; no store here).
namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }
}
