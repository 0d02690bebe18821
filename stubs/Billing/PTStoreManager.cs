// Stand-in for the platform store (billing) wrapper the IAP code calls. It answers unpaid: no product
// data, purchases refused, a restore finds nothing. Only a test's own call (the *ForTest members) may
// give it product data, make one purchase answer Succeeded, or give a restore earlier purchases to
// find. Answers arrive on the next frame; a purchase is reported in progress before its answer, and
// restored purchases come one a frame after the restore's success.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum EPurchaseResult
{
	Succeeded,
	Failed,
	Cancelled,
}

public class PTStoreManager
{
	public enum EProductDataState
	{
		NotRequested,
		Requested,
		Available,
		Unavailable,
	}

	public delegate void PurchaseEndedDelegate(EPurchaseResult result, string message, string transactionId, string receipt, string receiptSignature, string productID);
	public delegate void SimplePurchaseDelegate();

	public static PurchaseEndedDelegate s_PurchaseEndedDelegate;
	public static SimplePurchaseDelegate s_PurchaseInProgDelegate;

	class Product
	{
		public string Title, Description, CurrencyCode, CurrencySymbol;
		public float Price;
	}

	static PTStoreManager s_instance;
	static readonly Dictionary<string, Product> s_testProducts = new Dictionary<string, Product>();
	static bool s_nextPurchaseSucceedsForTest;
	static readonly List<string> s_restorableForTest = new List<string>();
	int m_savedTransactions;

	PurchaseEndedDelegate m_onResult;
	SimplePurchaseDelegate m_onInProgress;
	EProductDataState m_state = EProductDataState.NotRequested;
	readonly Dictionary<string, Product> m_products = new Dictionary<string, Product>();
	readonly Queue<Action> m_pending = new Queue<Action>();

	public static PTStoreManager GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new PTStoreManager();
			EngineHost.FrameCallbacks += s_instance.DeliverPending;
		}
		return s_instance;
	}

	/// <summary>A test's own product: the next product data request returns it.</summary>
	public static void SetProductForTest(string productID, string title, string description, float price, string currencyCode, string currencySymbol)
	{
		s_testProducts[productID.ToLower()] = new Product { Title = title, Description = description, Price = price, CurrencyCode = currencyCode, CurrencySymbol = currencySymbol };
	}

	/// <summary>A test's own paid answer: the next purchase of a product with data succeeds.</summary>
	public static void AnswerNextPurchaseSucceededForTest() { s_nextPurchaseSucceedsForTest = true; }

	/// <summary>A test's own earlier purchases: the next restore finds them.</summary>
	public static void SetRestorableForTest(params string[] productIDs) { s_restorableForTest.AddRange(productIDs); }

	/// <summary>Back to the unpaid store with no data (between tests).</summary>
	public static void ResetForTest()
	{
		s_testProducts.Clear();
		s_nextPurchaseSucceedsForTest = false;
		s_restorableForTest.Clear();
		if (s_instance != null)
		{
			EngineHost.FrameCallbacks -= s_instance.DeliverPending;
			s_instance = null;
		}
	}

	void DeliverPending()
	{
		int count = m_pending.Count;
		for (int i = 0; i < count; i++)
			m_pending.Dequeue()();
	}

	public void Initialise(PurchaseEndedDelegate onResult, SimplePurchaseDelegate onInProgress)
	{
		m_onResult = onResult;
		m_onInProgress = onInProgress;
	}

	public EProductDataState GetProductDataState() { return m_state; }

	public void RequestStoreProductData(string[] productIDs)
	{
		m_state = EProductDataState.Requested;
		m_pending.Enqueue(() =>
		{
			m_products.Clear();
			foreach (string id in productIDs)
			{
				Product p;
				if (s_testProducts.TryGetValue(id.ToLower(), out p))
					m_products[id.ToLower()] = p;
			}
			m_state = m_products.Count > 0 ? EProductDataState.Available : EProductDataState.Unavailable;
		});
	}

	public bool CanPurchase() { return m_state == EProductDataState.Available; }

	public void purchaseProduct(string productID, int quantity)
	{
		bool succeeds = s_nextPurchaseSucceedsForTest && m_products.ContainsKey(productID.ToLower());
		if (succeeds)
			s_nextPurchaseSucceedsForTest = false;
		m_pending.Enqueue(() =>
		{
			m_onInProgress();
			if (succeeds)
				m_onResult(EPurchaseResult.Succeeded, "", Guid.NewGuid().ToString("N"), "receipt", "signature", productID);
			else
				m_onResult(EPurchaseResult.Failed, "The store is not available.", "", "", "", productID);
		});
	}

	/// <summary>The purchases restores have found.</summary>
	public int GetSavedTransactionsCount() { return m_savedTransactions; }

	public void RestoreCompletedTransactions(Action onSuccess, Action onFailure)
	{
		string[] found = s_restorableForTest.ToArray();
		m_pending.Enqueue(() =>
		{
			m_savedTransactions += found.Length;
			onSuccess();
			Restore(found, 0);
		});
	}

	void Restore(string[] productIDs, int next)
	{
		if (next < productIDs.Length)
			m_pending.Enqueue(() =>
			{
				m_onResult(EPurchaseResult.Succeeded, "", Guid.NewGuid().ToString("N"), "receipt", "signature", productIDs[next]);
				Restore(productIDs, next + 1);
			});
	}

	Product Find(string productID)
	{
		Product p;
		return productID != null && m_products.TryGetValue(productID.ToLower(), out p) ? p : null;
	}

	public string GetProductTitle(string productID) { Product p = Find(productID); return p != null ? p.Title : null; }
	public string GetProductDescription(string productID) { Product p = Find(productID); return p != null ? p.Description : null; }
	public string GetProductPrice(string productID) { Product p = Find(productID); return p != null ? p.Price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) : null; }
	public string GetProductFormattedPrice(string productID) { Product p = Find(productID); return p != null ? p.CurrencySymbol + GetProductPrice(productID) : null; }
	public string GetProductCurrencyCode(string productID) { Product p = Find(productID); return p != null ? p.CurrencyCode : null; }
	public string GetProductCurrencySymbol(string productID) { Product p = Find(productID); return p != null ? p.CurrencySymbol : null; }
	/// <summary>-1 when the store has no price.</summary>
	public float GetProductPriceNum(string productID) { Product p = Find(productID); return p != null ? p.Price : -1f; }
}
