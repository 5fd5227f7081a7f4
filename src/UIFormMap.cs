using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The form over the map. It places the player's icon at the last unlocked level and the friends'
/// icons at theirs, and brings the daily reward while today's is waiting.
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

		_playerIcon.Set(Prefs.GetFacebookId(), last.WorldId, last.Id, true);
		_playerIcon.SetPosition(level);
		_playerIcon.Show(false);
		SetupFriendIcons(root);
	}

	/// <summary>
	/// While the player is signed in, each friend's icon, with the friend's picture, stands at the
	/// furthest level that the friend has points on.
	/// </summary>
	private void SetupFriendIcons(MapRoot root)
	{
		WebBackendHandler backend = MonoSingleton<WebBackendHandler>.Instance;
		if (backend == null || !backend.IsLoggedIn)
		{
			return;
		}

		Dictionary<long, MapLevel> furthest = new Dictionary<long, MapLevel>();
		for (int i = 0; i < DataStorage.Worlds.Count; i++)
		{
			Data.World world = DataStorage.Worlds.GetAt(i);
			for (int j = 0; j < world.Count; j++)
			{
				MapLevel level = root.GetLevel(world.Id, world.GetAt(j).Id);
				backend.GetLevelPoints(world.Id, world.GetAt(j).Id, int.MaxValue, request =>
				{
					foreach (WebDataLevelGet.Entry entry in request.Data.Entries)
					{
						if (entry.Id != Prefs.GetFacebookId() && level != null)
						{
							furthest[entry.Id] = level;
						}
					}
				});
			}
		}

		foreach (KeyValuePair<long, MapLevel> pair in furthest)
		{
			Friends.Friend friend = MonoSingleton<Friends>.Instance.List.GetFriend(pair.Key);
			MapPlayerIcon icon = Instantiate(_playerIcon, _playerIcon.transform.parent);
			icon.Set(pair.Key, pair.Value.WorldId, pair.Value.LevelId, false);
			icon.SetPosition(pair.Value);
			friend.LoadImage();
			icon.SetPicture(friend.Texture);
			icon.Show(false);
		}
	}
}
