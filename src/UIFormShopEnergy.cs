/// <summary>
/// Energy shop that ignores transaction and availability events from products outside its own array
/// and closes after a successful purchase. On showing, it hides the overlay and plays the
/// "EnergyShort" tutorial. It also requests the configured product ids when none are loaded.
/// </summary>
public class UIFormShopEnergy : UIFormShop
{
	protected override void OnTransactionCompleted(bool success, UIProduct product)
	{
		if (!ArrayUtility.Exists(products, product))
		{
			return;
		}
		base.OnTransactionCompleted(success, product);
		if (success)
		{
			SetVisibility(false);
		}
	}

	protected override void OnProductAvailabilityChanged(bool availability, UIProduct product)
	{
		if (ArrayUtility.Exists(products, product))
		{
			base.OnProductAvailabilityChanged(availability, product);
		}
	}

	public override void SetVisibility(bool visible, bool immediately = false)
	{
		base.SetVisibility(visible, immediately);
		if (visible)
		{
			HideMessage();
			MonoSingleton<UITutorialManager>.Instance.Play("EnergyShort");
			if (!MonoSingleton<IAPManager>.Instance.HasProducts)
			{
				string[] productIds = DataStorage.Configuration.GetProductIds();
				MonoSingleton<IAPManager>.Instance.FetchProducts(productIds);
			}
		}
	}
}
