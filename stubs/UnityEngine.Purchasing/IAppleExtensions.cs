// Stand-in for UnityEngine.Purchasing.IAppleExtensions (Unity IAP; no store can be reached here).
using System;

namespace UnityEngine.Purchasing
{
    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }
}
