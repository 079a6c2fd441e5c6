// Stand-in for Unity IAP (UnityEngine.Purchasing, in-app billing). UnityPurchasing.Initialize
// answers the listener's OnInitialized on the next frame, with every product of the builder
// available. The platform is not Apple: IAppleExtensions exists, RestoreTransactions answers
// false. Nobody pays: InitiatePurchase answers on the next frame with
// OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled).
//
// Test knobs (public statics, for this process):
//   UnityPurchasing.AnswerNextPurchasePaid()   the next InitiatePurchase (only that one) answers
//                                              paid: ProcessPurchase with that product, on the
//                                              next frame. Nothing else makes a purchase paid.
//   UnityPurchasing.PurchasesInitiated         the product ids InitiatePurchase was asked for.
//   UnityPurchasing.ResetTestState()           forgets both.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(System.Action<bool> callback);
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        /// <summary>
        /// The modules are ignored and each call makes a new empty builder; in Unity IAP the module
        /// passed decides which store the configuration targets.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }
        internal ProductType type { get; private set; }

        public string storeSpecificId
        {
            get { return id; }
        }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; private set; }

        /// <summary>
        /// Every product is always purchasable here, whereas Unity IAP takes this from the store's
        /// product data.
        /// </summary>
        public bool availableToPurchase
        {
            get { return true; }
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> all = new List<Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition definition in definitions)
            {
                all.Add(new Product(definition));
            }
        }

        public Product WithID(string id)
        {
            foreach (Product product in all)
            {
                if (product.definition.id == id)
                {
                    return product;
                }
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }

        public Product purchasedProduct { get; private set; }
    }

    public static class UnityPurchasing
    {
        private static bool nextPaid;
        private static readonly List<string> initiated = new List<string>();

        // Makes the next InitiatePurchase (only that one) answer paid. For tests only.
        public static void AnswerNextPurchasePaid()
        {
            nextPaid = true;
        }

        public static IReadOnlyList<string> PurchasesInitiated
        {
            get { return initiated; }
        }

        public static void ResetTestState()
        {
            nextPaid = false;
            initiated.Clear();
        }

        internal static bool TakePaid()
        {
            bool paid = nextPaid;
            nextPaid = false;
            return paid;
        }

        internal static void NoteInitiated(string id)
        {
            initiated.Add(id);
        }

        /// <summary>
        /// Initialization here cannot fail and never calls OnInitializeFailed; Unity IAP reports an
        /// unavailable store or missing products that way.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StoreController(listener, new ProductCollection(builder.Products));
            EngineHost.NextFrame(() => listener.OnInitialized(controller, controller));
        }
    }

    internal sealed class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener listener;
        private readonly ProductCollection collection;

        internal StoreController(IStoreListener listener, ProductCollection collection)
        {
            this.listener = listener;
            this.collection = collection;
        }

        public ProductCollection products
        {
            get { return collection; }
        }

        public void InitiatePurchase(string productId)
        {
            Product product = collection.WithID(productId);
            if (product == null)
            {
                Debug.Log("Purchasing: unknown product " + productId);
                UnityPurchasing.NoteInitiated(productId);
                Product unknown = new Product(new ProductDefinition(productId, ProductType.Consumable));
                EngineHost.NextFrame(() => listener.OnPurchaseFailed(unknown, PurchaseFailureReason.ProductUnavailable));
                return;
            }
            InitiatePurchase(product);
        }

        public void InitiatePurchase(Product product)
        {
            UnityPurchasing.NoteInitiated(product.definition.id);
            if (UnityPurchasing.TakePaid())
            {
                Debug.Log("Purchasing: " + product.definition.id + " paid");
                EngineHost.NextFrame(() => listener.ProcessPurchase(new PurchaseEventArgs(product)));
            }
            else
            {
                Debug.Log("Purchasing: " + product.definition.id + " not paid");
                EngineHost.NextFrame(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled));
            }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (this is T)
            {
                return (T)(object)this;
            }
            return default(T);
        }

        /// <summary>
        /// This always answers false at once, where Unity IAP answers whether the App Store restore
        /// succeeded.
        /// </summary>
        public void RestoreTransactions(System.Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
