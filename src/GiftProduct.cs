/// <summary>
/// A gift that a friend sent: its id, who sent it, and which of the configuration's gifts it is.
/// </summary>
public class GiftProduct
{
	public GiftProduct(long id, long from, byte itemId)
	{
		Id = id;
		From = from;
		ItemId = itemId;
	}

	public long Id { get; private set; }
	public long From { get; private set; }
	public byte ItemId { get; private set; }
	public Data.DailyProduct Product { get { return DataStorage.Configuration.GetGift(ItemId); } }
}
