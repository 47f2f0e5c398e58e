// Stand-in for the Plugin.InAppBilling package (the app store's billing): answers unpaid; only a test may put another implementation in Current.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.InAppBilling.Abstractions;

namespace Plugin.InAppBilling.Abstractions
{
	public enum ItemType { InAppPurchase }

	public class InAppBillingPurchase
	{
		public string Id { get; set; }
		public string ProductId { get; set; }
	}

	public class InAppBillingPurchaseException : Exception
	{
	}

	public interface IInAppBilling
	{
		Task<bool> ConnectAsync(ItemType itemType);
		Task DisconnectAsync();
		Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType);
		Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload);
	}
}

namespace Plugin.InAppBilling
{
	public static class CrossInAppBilling
	{
		public static IInAppBilling Current { get; set; } = new UnpaidBilling();
	}

	/// <summary>The store is reachable, holds no purchase and refuses every purchase (PurchaseAsync answers null).</summary>
	public class UnpaidBilling : IInAppBilling
	{
		public Task<bool> ConnectAsync(ItemType itemType) => Task.FromResult(true);
		public Task DisconnectAsync() => Task.CompletedTask;
		public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType) => Task.FromResult(Enumerable.Empty<InAppBillingPurchase>());
		public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload) => Task.FromResult<InAppBillingPurchase>(null);
	}
}
