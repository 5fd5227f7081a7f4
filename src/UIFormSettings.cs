/// <summary>
/// The settings, where the game services can be signed in.
/// </summary>
public class UIFormSettings : UIForm
{
}
