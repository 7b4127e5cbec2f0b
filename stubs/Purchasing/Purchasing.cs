// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that knows the configured products and answers every purchase unpaid unless a test approves it.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum FakeStoreUIMode
    {
        StandardUser
    }

    /// <summary>Never raised here: initialisation always succeeds.</summary>
    public enum InitializationFailureReason
    {
    }

    public enum PurchaseFailureReason
    {
        UserCancelled
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        /// <summary>
        /// Always true in this stub, unlike Unity IAP, where a product the store could not retrieve
        /// is not available to purchase.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    /// <summary>Store-specific ids; this store uses the product ids, so they are not kept.</summary>
    public class IDs
    {
        public void Add(string id, params string[] stores)
        {
        }
    }

    public class StandardPurchasingModule
    {
        /// <summary>Test hook: the next purchase is paid (ProcessPurchase) instead of cancelled. Only tests set it.</summary>
        public static bool ApproveNextPurchase;

        static StandardPurchasingModule()
        {
            Host.OnReset += () => ApproveNextPurchase = false;
        }

        public FakeStoreUIMode useFakeStoreUIMode { get; set; }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule first)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, id, type));
            return this;
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            return AddProduct(id, type);
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Reports OnInitialized on the next frame with the builder's products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreController controller = new StoreController(listener);
            foreach (ProductDefinition d in builder.products) controller.products.all.Add(new Product(d));
            // OnInitialized is reported even when the builder holds no products, unlike Unity IAP,
            // which then fails initialisation.
            Host.NextFrame(() => listener.OnInitialized(controller, controller));
        }
    }

    internal class StoreController : IStoreController, IExtensionProvider
    {
        private readonly IStoreListener listener;

        public ProductCollection products { get; private set; }

        public StoreController(IStoreListener listener)
        {
            this.listener = listener;
            products = new ProductCollection();
        }

        /// <summary>Answers on the next frame: cancelled, or paid when a test set ApproveNextPurchase.</summary>
        public void InitiatePurchase(Product product)
        {
            // Overlapping purchases each get an answer here, whereas Unity IAP fails a second
            // purchase started while one is still pending.
            bool approve = StandardPurchasingModule.ApproveNextPurchase;
            StandardPurchasingModule.ApproveNextPurchase = false;
            Host.NextFrame(() =>
            {
                if (!approve)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                    return;
                }
                product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + System.Guid.NewGuid().ToString("N") + "\",\"Payload\":\"\"}";
                // The PurchaseProcessingResult returned is ignored here, unlike Unity IAP, where
                // Pending keeps the transaction open until it is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }
    }
}
