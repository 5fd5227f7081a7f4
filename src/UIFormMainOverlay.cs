/// <summary>
/// Form with no behaviour of its own, shown and hidden by the main form.
/// </summary>
public class UIFormMainOverlay : UIForm
{
}
