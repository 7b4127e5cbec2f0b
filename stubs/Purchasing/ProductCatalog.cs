// Stand-in for Unity IAP's product catalog (UnityEngine.Purchasing.ProductCatalog): reads Resources/IAPProductCatalog.json.
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public class StoreID
    {
        public string store;
        public string id;
    }

    public class ProductCatalogItem
    {
        public string id;
        public ProductType type;
        /// <summary>
        /// A new empty list on every read, unlike Unity IAP, which returns the store ids the
        /// catalog item holds.
        /// </summary>
        public ICollection<StoreID> allStoreIDs { get { return new List<StoreID>(); } }
    }

    public class ProductCatalog
    {
        private readonly List<ProductCatalogItem> products = new List<ProductCatalogItem>();

        public ICollection<ProductCatalogItem> allProducts { get { return products; } }

        /// <summary>{"products":[{"id":...}, ...]}: consumables without store-specific ids.</summary>
        public static ProductCatalog LoadDefaultCatalog()
        {
            ProductCatalog catalog = new ProductCatalog();
            TextAsset asset = Resources.Load<TextAsset>("IAPProductCatalog");
            if (asset == null) return catalog;
            using (JsonDocument doc = JsonDocument.Parse(asset.text))
            {
                foreach (JsonElement p in doc.RootElement.GetProperty("products").EnumerateArray())
                {
                    catalog.products.Add(new ProductCatalogItem { id = p.GetProperty("id").GetString() });
                }
            }
            return catalog;
        }
    }
}
