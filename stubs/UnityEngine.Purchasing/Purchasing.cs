// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing service Purchaser calls: it initializes with the
// products added; every purchase answers unpaid (OnPurchaseFailed, on the next frame); only a test's own call
// (UnityPurchasing.TestPurchase) makes one paid through ProcessPurchase; Apple's RestoreTransactions answers false.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing;

public enum ProductType { Consumable }
public enum PurchaseProcessingResult { Complete, Pending }
public enum PurchaseFailureReason { PaymentDeclined }
public enum InitializationFailureReason { }
public interface IPurchasingModule { }
public interface IStoreExtension { }

public interface IAppleExtensions : IStoreExtension
{
    void RestoreTransactions(Action<bool> callback);
}

public interface IExtensionProvider
{
    T GetExtension<T>() where T : IStoreExtension;
}

public interface IStoreController
{
    ProductCollection products { get; }
    void InitiatePurchase(Product product);
}

public interface IStoreListener
{
    void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    void OnInitializeFailed(InitializationFailureReason error);
    PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
    void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
}

public class StandardPurchasingModule : IPurchasingModule
{
    public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
}

public class ProductDefinition
{
    public string id, storeSpecificId;
    public ProductType type;
}

public class Product
{
    public ProductDefinition definition;
    /// <summary>
    /// Always true here; Unity IAP sets it from the store's product data.
    /// </summary>
    public bool availableToPurchase = true;
}

public class ProductCollection
{
    internal readonly List<Product> all = new List<Product>();

    public Product WithID(string id) => all.Find(p => p.definition.id == id);
}

public class PurchaseEventArgs
{
    public readonly Product purchasedProduct;

    internal PurchaseEventArgs(Product product)
    {
        purchasedProduct = product;
    }
}

public class ConfigurationBuilder
{
    internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

    /// <summary>
    /// The module argument is ignored here; in Unity IAP it chooses the store implementation.
    /// </summary>
    public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

    public ConfigurationBuilder AddProduct(string id, ProductType type)
    {
        products.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
        return this;
    }
}

public static class UnityPurchasing
{
    static Store store;

    public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
    {
        store = new Store(listener);
        builder.products.ForEach(d => store.products.all.Add(new Product { definition = d }));
        // Reports success at once, inside Initialize; Unity IAP answers later and may call
        // OnInitializeFailed.
        listener.OnInitialized(store, store);
    }

    // Stand-in only, for tests: the player pays for productId; the listener's ProcessPurchase receives it.
    public static PurchaseProcessingResult TestPurchase(string productId)
    {
        Product product = store?.products.WithID(productId) ?? throw new ArgumentException("no product " + productId);
        Debug.Log("Purchasing: " + productId + " paid");
        return store.listener.ProcessPurchase(new PurchaseEventArgs(product));
    }
}

class Store : IStoreController, IExtensionProvider, IAppleExtensions
{
    internal readonly IStoreListener listener;

    public ProductCollection products { get; } = new ProductCollection();

    internal Store(IStoreListener listener)
    {
        this.listener = listener;
    }

    public void InitiatePurchase(Product product)
    {
        Action answer = null;
        answer = () =>
        {
            Host.Tick -= answer;
            Debug.Log("Purchasing: " + product.definition.id + " unpaid");
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        };
        Host.Tick += answer;
    }

    public T GetExtension<T>() where T : IStoreExtension => this is T extension ? extension : default;

    public void RestoreTransactions(Action<bool> callback) => callback(false);
}
