// Stand-in for the billing service behind UnityEngine.Purchasing. Initialising hands the listener a
// controller that holds the configured products, priced and described from the store's own listing
// below, a frame later. Every purchase answers unpaid (OnPurchaseFailed) unless a test's own call sets
// UnityPurchasing.payments; only then is ProcessPurchase called.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitializationFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
        public string localizedDescription { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
    }

    public class ProductCollection
    {
        internal List<Product> list = new List<Product>();
        public Product WithID(string id) => list.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        /// <summary>
        /// The modules given are ignored in this stub.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        /// <summary>
        /// The product type is dropped in this stub, so consumable and non-consumable products
        /// behave alike; Unity IAP keeps it on the definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition { id = id });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>The store's own listing: product id, localized price and description.</summary>
        private static readonly Dictionary<string, (string price, string description)> listing = new Dictionary<string, (string, string)>
        {
            ["coin_pack_1_1000"] = ("$0.99", "1,000 coins"),
            ["coin_pack_2_5300"] = ("$4.99", "5,300 coins"),
            ["coin_pack_3_23000"] = ("$19.99", "23,000 coins"),
            ["coin_pack_4_62500"] = ("$49.99", "62,500 coins"),
        };

        /// <summary>Purchases are paid only while a test's own call has set this.</summary>
        public static bool payments;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Controller controller = new Controller { listener = listener };
            foreach (ProductDefinition definition in builder.definitions.Where(d => listing.ContainsKey(d.id)))
                controller.products.list.Add(new Product
                {
                    definition = definition,
                    metadata = new ProductMetadata { localizedPriceString = listing[definition.id].price, localizedDescription = listing[definition.id].description }
                });
            Engine.Later(() =>
            {
                if (controller.products.list.Count == 0) listener.OnInitializationFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(controller, new Extensions());
            });
        }

        private sealed class Extensions : IExtensionProvider { }

        private sealed class Controller : IStoreController
        {
            internal IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(string productId) => Engine.Later(() =>
            {
                Product product = products.WithID(productId);
                // The result of ProcessPurchase is ignored here, so a Pending purchase is never
                // delivered again; Unity IAP redelivers it until it is confirmed.
                if (payments && product != null) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
            });
        }
    }
}
