// Stand-in for UnityEngine.Purchasing.Product (Unity IAP; no store can be reached here).
namespace UnityEngine.Purchasing
{
    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase;
        public bool hasReceipt;

        public Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata();
        }
    }
}
