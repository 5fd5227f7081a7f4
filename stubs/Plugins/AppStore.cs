// Plain stand-in for the app store's billing service: it lists the products whose prices stand in
// Store/products.txt beside it (one "id price currency" line each), and a purchase answers unpaid
// (failed) unless a test's own call has set Paid. It charges nothing and calls no address.
using System;
using System.Collections.Generic;
using System.IO;

namespace Services
{
	public static class AppStore
	{
		public struct Product
		{
			public string id;
			public string price;
			public string currencyCode;
		}

		/// <summary>
		/// Whether a purchase goes through; only a test sets it.
		/// </summary>
		public static bool Paid { get; set; }

		/// <summary>
		/// The store's products among the ids, in the order asked.
		/// </summary>
		public static Product[] GetProducts(string[] ids)
		{
			Dictionary<string, Product> prices = new Dictionary<string, Product>();
			string path = Path.Combine(AppContext.BaseDirectory, "Store", "products.txt");
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					string[] parts = line.Split(' ');
					if (parts.Length == 3) prices[parts[0]] = new Product { id = parts[0], price = parts[1], currencyCode = parts[2] };
				}
			List<Product> found = new List<Product>();
			foreach (string id in ids)
				if (prices.TryGetValue(id, out Product product)) found.Add(product);
			return found.ToArray();
		}

		/// <summary>
		/// True when the purchase of the product was paid.
		/// </summary>
		public static bool Purchase(string productId)
		{
			return Paid;
		}
	}
}
