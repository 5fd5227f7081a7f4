/// <summary>
/// The axe on the shop's backdrop, which keeps its own resting position.
/// </summary>
public class UIAxeContent : UIShopContent
{
}
