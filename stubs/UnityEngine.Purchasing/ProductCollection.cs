// Stand-in for UnityEngine.Purchasing.ProductCollection (Unity IAP; no store can be reached here).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        private readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }
}
