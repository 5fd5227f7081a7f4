/// <summary>
/// The form over the map. The map's icons come with the map.
/// </summary>
public class UIFormMap : UIForm
{
	public void MapSetupIcons()
	{
	}
}
