using UnityEngine;

/// <summary>
/// The form over the map. It places the player's icon at the last unlocked level.
/// </summary>
public class UIFormMap : UIForm
{
	[SerializeField, Header("Icons")]
	private MapPlayerIcon _playerIcon;

	public void MapSetupIcons()
	{
		MapRoot root = FindObjectOfType<MapRoot>();
		Data.LevelInfo last = DataStorage.Worlds.GetLastUnlocked();
		MapLevel level = root != null && last != null ? root.GetLevel(last.WorldId, last.Id) : null;
		if (level == null)
		{
			return;
		}

		_playerIcon.Set(0, last.WorldId, last.Id, true);
		_playerIcon.SetPosition(level);
		_playerIcon.Show(false);
	}
}
