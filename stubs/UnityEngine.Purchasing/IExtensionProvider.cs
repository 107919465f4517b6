// Stand-in for UnityEngine.Purchasing.IExtensionProvider (Unity IAP; no store can be reached here).
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }
}
