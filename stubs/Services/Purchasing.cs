// Stand-in for Unity IAP and the billing store behind it. Initialize hands the listener a
// controller with the products the builder added; a purchase answers unpaid (OnPurchaseFailed)
// unless a test's own call has set testPays, and then ProcessPurchase gets that product.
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

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
		internal ProductType type;
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public bool availableToPurchase { get { return true; } }
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();
		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public class ConfigurationBuilder
	{
		internal readonly ProductCollection products = new ProductCollection();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.all.Add(new Product { definition = new ProductDefinition { id = id, type = type } });
			return this;
		}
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
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public static class UnityPurchasing
	{
		/// <summary>Set by a test's own call only: the purchases that follow are paid.</summary>
		internal static bool testPays;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// This stub calls OnInitialized at once and never calls OnInitializeFailed. Unity IAP
			// answers asynchronously, after the store replies, and can fail.
			listener.OnInitialized(new StoreController(listener, builder.products), new Extensions());
		}

		class Extensions : IExtensionProvider { }

		class StoreController : IStoreController
		{
			readonly IStoreListener listener;
			public ProductCollection products { get; }

			internal StoreController(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

			public void InitiatePurchase(Product product)
			{
				if (testPays)
				{
					Engine.Print("store", "purchase " + product.definition.id + ": paid");
					listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
					return;
				}
				Engine.Print("store", "purchase " + product.definition.id + ": unpaid");
				// Every unpaid purchase is reported as UserCancelled. The result of
				// ProcessPurchase above is ignored, so Pending holds nothing open the way it does
				// in Unity IAP.
				listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
			}
		}
	}
}
