/// <summary>
/// A question that the player confirms or declines.
/// </summary>
public class UIFormConfirmation : UIForm
{
}
