// Stand-in for the in-app billing plug-ins (IAP, GoogleIABManager, OnePF), not rebuilt: there is no
// store here, so every purchase answers unpaid. Only a test's own call (the internal paid set, seen by
// tests/ alone) makes a product count as bought.
using System;
using System.Collections.Generic;
using System.Linq;

public class IAPProduct
{
	public string productId;
}

public static class IAP
{
	internal static readonly HashSet<string> paid = new HashSet<string>();

	public static void init(string androidPublicKey)
	{
		if (GoogleIABManager.billingSupportedEvent != null) GoogleIABManager.billingSupportedEvent();
	}

	public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
	{
		completionHandler(iosProductIdentifiers.Select(id => new IAPProduct { productId = id }).ToList());
	}

	public static void purchaseNonconsumableProduct(string productId, Action<bool> completionHandler)
	{
		completionHandler(paid.Contains(productId));
	}

	/// <summary>Calls the handler with each product that was bought.</summary>
	public static void restoreCompletedTransactions(Action<string> completionHandler)
	{
		foreach (string productId in paid.ToList()) completionHandler(productId);
	}
}

public static class GoogleIABManager
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
}

namespace OnePF
{
	public class Inventory { }

	public class Purchase
	{
		public string Sku;
	}
}
