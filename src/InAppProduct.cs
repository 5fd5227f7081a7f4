/// <summary>
/// A product as the app store sells it: its id and its price in the player's currency.
/// </summary>
public class InAppProduct
{
	public string ProductId { get; set; }
	public string Price { get; set; }
	public string CurrencyCode { get; set; }
}
