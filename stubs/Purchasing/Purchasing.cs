// Stand-in for Unity IAP (an outside library, not served by any registry): a plain billing service
// selling the configured products at a test's prices (FakeStore); only approved purchases are paid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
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

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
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
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public static class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	// A product's id in each store.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (var store in stores)
			{
				ids[store] = id;
			}
		}

		internal string For(string store)
		{
			return ids.TryGetValue(store, out var id) ? id : null;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return ids.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		// The Android build buys from Google Play, under the product's Google Play id when it has one.
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.Add(new ProductDefinition(id, storeIDs.For(GooglePlay.Name) ?? id));
			return this;
		}
	}

	public class ProductDefinition
	{
		internal ProductDefinition(string id, string storeSpecificId)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
		}

		public string id { get; }
		public string storeSpecificId { get; }
	}

	public class ProductMetadata
	{
		internal ProductMetadata(string priceString, decimal price, string currencyCode)
		{
			localizedPriceString = priceString;
			localizedPrice = price;
			isoCurrencyCode = currencyCode;
		}

		public string localizedPriceString { get; }
		public decimal localizedPrice { get; }
		public string isoCurrencyCode { get; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
		}

		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		public bool availableToPurchase
		{
			get { return true; }
		}
		public bool hasReceipt
		{
			get { return receipt != null; }
		}
		internal string receipt;
	}

	public class ProductCollection
	{
		readonly Product[] products;

		internal ProductCollection(IEnumerable<Product> products)
		{
			this.products = products.ToArray();
		}

		public Product WithID(string id)
		{
			return products.FirstOrDefault(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; }
	}

	public static class UnityPurchasing
	{
		// Answers the listener on the next frame, as the store answers asynchronously.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener, builder.products.Select(d => new Product(d, FakeStore.MetadataOf(d.id))));
			Later(() => listener.OnInitialized(store, store));
		}

		internal static void Later(Action action)
		{
			Engine.tickers.Add(() =>
			{
				action();
				return false;
			});
		}
	}

	// Host-side, not Unity IAP's API: what the store (Google Play) would answer, set by a test.
	public static class FakeStore
	{
		static readonly Dictionary<string, ProductMetadata> prices = new Dictionary<string, ProductMetadata>();
		static readonly HashSet<string> approved = new HashSet<string>();

		static FakeStore()
		{
			Engine.Resetting += prices.Clear;
			Engine.Resetting += approved.Clear;
		}

		// The product's price as the store shows it, e.g. SetPrice("book", 0.99m, "USD", "$0.99").
		// A product without one costs 0 and shows an empty price.
		public static void SetPrice(string productId, decimal price, string isoCurrencyCode, string priceString)
		{
			prices[productId] = new ProductMetadata(priceString, price, isoCurrencyCode);
		}

		// The user pays for the next purchase of this product; every other purchase is cancelled.
		public static void Approve(string productId)
		{
			approved.Add(productId);
		}

		internal static ProductMetadata MetadataOf(string productId)
		{
			return prices.TryGetValue(productId, out var metadata) ? metadata : new ProductMetadata("", 0m, "");
		}

		internal static bool TakeApproval(string productId)
		{
			return approved.Remove(productId);
		}
	}

	class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener listener;

		internal Store(IStoreListener listener, IEnumerable<Product> products)
		{
			this.listener = listener;
			this.products = new ProductCollection(products);
		}

		public ProductCollection products { get; }

		// The store answers on the next frame: paid only when the test approved it.
		public void InitiatePurchase(Product product)
		{
			UnityPurchasing.Later(() =>
			{
				if (FakeStore.TakeApproval(product.definition.id))
				{
					product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + Guid.NewGuid() + "\"}";
					listener.ProcessPurchase(new PurchaseEventArgs(product));
				}
				else
				{
					listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
				}
			});
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T extension ? extension : default(T);
		}

		// Apple's restore on an Android device: no transactions are restored.
		public void RestoreTransactions(Action<bool> callback)
		{
			callback(false);
		}
	}
}

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule
	{
	}
}
