using UnityEngine;

/// <summary>
/// The form over the map. It places the player's icon at the last unlocked level, and brings the
/// daily reward while today's is waiting.
/// </summary>
public class UIFormMap : UIForm
{
	[SerializeField, Header("Icons")]
	private MapPlayerIcon _playerIcon;

	/// <summary>
	/// The daily reward shows with the map while today's reward is not collected.
	/// </summary>
	public override void SetVisibility(bool visible, bool immediately = false)
	{
		base.SetVisibility(visible, immediately);
		if (visible && !DailyReward.Collected)
		{
			MonoSingleton<UIManager>.Instance.GetForm<UIFormDailyReward>().SetVisibility(true);
		}
	}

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
