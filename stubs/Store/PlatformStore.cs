// Stand-in for the platform in-app purchase store (App Store / Google Play billing) that the game's IAPManager talks to.
// It has no products of its own: it lists the products the game asks for, as the game's catalogue describes them.
// Every purchase and every restore answers "not paid"; only a test's own call to MarkPaid makes a product paid.
// Answers come back on the next frame, as a store's callbacks would.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Store
{
	// A product as the store lists it.
	public class StoreProduct
	{
		public string productId;
		public string price;
		public string description;
	}

	public static class PlatformStore
	{
		public const string NotPaid = "not paid";

		private static readonly Dictionary<string, int> paid = new Dictionary<string, int>();
		private static readonly HashSet<string> owned = new HashSet<string>();
		private static readonly List<Action> answers = new List<Action>();

		// Every purchase the store was asked for, in order (what tests read).
		public static readonly List<string> PurchaseRequests = new List<string>();

		static PlatformStore()
		{
			Engine.Ticking += Answer;
			Engine.Resetting += Clear;
		}

		// Test-only: the user has paid for one more of this product.
		public static void MarkPaid(string _productId)
		{
			int count;
			paid.TryGetValue(_productId, out count);
			paid[_productId] = count + 1;
		}

		public static bool IsPaid(string _productId)
		{
			int count;
			return paid.TryGetValue(_productId, out count) && count > 0;
		}

		public static void Clear()
		{
			paid.Clear();
			owned.Clear();
			answers.Clear();
			PurchaseRequests.Clear();
		}

		// Lists the products asked for.
		public static void RequestProducts(IEnumerable<StoreProduct> _products, Action<List<StoreProduct>> _onListed, Action<string> _onFailed)
		{
			List<StoreProduct> listed = new List<StoreProduct>();
			foreach (StoreProduct p in _products)
			{
				listed.Add(new StoreProduct { productId = p.productId, price = p.price, description = p.description });
			}
			Later(() =>
			{
				if (listed.Count > 0)
					_onListed?.Invoke(listed);
				else
					_onFailed?.Invoke("no products");
			});
		}

		// Paid only if a test marked the product paid; else the purchase fails. A product bought and not
		// consumed answers already owned.
		public static void Purchase(StoreProduct _product, Action<StoreProduct> _onPaid, Action<string> _onFailed, Action<string> _onOwned)
		{
			PurchaseRequests.Add(_product.productId);
			if (owned.Contains(_product.productId))
			{
				Console.WriteLine("[Store] purchase " + _product.productId + ": already owned");
				Later(() => _onOwned?.Invoke("already owned"));
				return;
			}
			Console.WriteLine("[Store] purchase " + _product.productId + ": " + (IsPaid(_product.productId) ? "paid" : NotPaid));
			if (IsPaid(_product.productId))
			{
				owned.Add(_product.productId);
				Later(() => _onPaid?.Invoke(_product));
			}
			else
				Later(() => _onFailed?.Invoke(NotPaid));
		}

		// Uses up the payment of a consumable product once it is delivered.
		public static void Consume(string _productId)
		{
			owned.Remove(_productId);
			int count;
			if (paid.TryGetValue(_productId, out count) && count > 0)
				paid[_productId] = count - 1;
		}

		// Answers each paid product among those asked for, then finished; when none is paid, fails.
		public static void Restore(IEnumerable<StoreProduct> _products, Action<StoreProduct> _onRestored, Action _onFinished, Action<string> _onFailed)
		{
			List<StoreProduct> restored = new List<StoreProduct>();
			foreach (StoreProduct p in _products)
			{
				if (IsPaid(p.productId))
					restored.Add(p);
			}
			Console.WriteLine("[Store] restore: " + (restored.Count > 0 ? restored.Count + " paid" : NotPaid));
			Later(() =>
			{
				if (restored.Count == 0)
				{
					_onFailed?.Invoke(NotPaid);
					return;
				}
				foreach (StoreProduct p in restored)
					_onRestored?.Invoke(p);
				_onFinished?.Invoke();
			});
		}

		private static void Later(Action _answer)
		{
			answers.Add(_answer);
		}

		private static void Answer()
		{
			if (answers.Count == 0)
				return;
			List<Action> now = new List<Action>(answers);
			answers.Clear();
			foreach (Action a in now)
				a();
		}
	}
}
