using System;
using Services;

/// <summary>
/// The in-app purchases: fetches the products from the app store and buys them there. Each
/// product's own code grants its content when the purchase is reported.
/// </summary>
public class IAPManager : MonoSingleton<IAPManager>
{
	#region Fields
	public Action<bool> onFetchProductList;
	public Action<bool, string> onPurchaseProduct;

	private InAppProduct[] products = new InAppProduct[0];
	#endregion


	#region Properties
	public InAppProduct[] Products { get { return products; } }
	public bool HasProducts { get { return products.Length > 0; } }
	#endregion


	#region Methods
	public void FetchProducts(string[] productIds)
	{
		AppStore.Product[] found = AppStore.GetProducts(productIds);
		products = Array.ConvertAll(found, p => new InAppProduct { ProductId = p.id, Price = p.price, CurrencyCode = p.currencyCode });
		if (onFetchProductList != null)
		{
			onFetchProductList(HasProducts);
		}
	}

	public void BuyProduct(string productId)
	{
		bool success = AppStore.Purchase(productId);
		if (onPurchaseProduct != null)
		{
			onPurchaseProduct(success, productId);
		}
	}
	#endregion
}
