using UnityEngine;

/// <summary>
/// The map: sets up its worlds and updates them with what the map camera sees, hears the taps on
/// its level markers, sets up the level chests, and sails the boat to a world that was unlocked
/// since the map last set up.
/// </summary>
public class MapRoot : MonoBehaviour
{
	#region Fields
	[SerializeField, Header("Camera")]
	private MapCamera _mapCamera;

	/// <summary>
	/// The last unlocked world when the map last set up in this run; 0 before the first time.
	/// </summary>
	private static int setupWorldId;

	private MapWorld[] worlds = new MapWorld[0];
	private MapLevel[] levels = new MapLevel[0];
	#endregion


	#region Properties
	public MapCamera MapCamera { get { return _mapCamera; } }
	#endregion


	#region Methods
	private void Start()
	{
		worlds = GetComponentsInChildren<MapWorld>();
		for (int i = 0; i < worlds.Length; i++)
		{
			worlds[i].Setup();
		}

		levels = GetComponentsInChildren<MapLevel>(true);
		for (int i = 0; i < levels.Length; i++)
		{
			levels[i].onClick += OnLevelClicked;
		}

		SetupChests();
		StartCoroutine(SailToUnlockedWorld());
	}

	private void Update()
	{
		Bounds bounds = _mapCamera.Bounds;
		for (int i = 0; i < worlds.Length; i++)
		{
			worlds[i].DoUpdate(bounds, Time.deltaTime);
		}
	}

	/// <summary>
	/// The world that covers most of the camera's view moved by the offset; the first world when
	/// none is in view.
	/// </summary>
	public MapWorld GetViewableWorld(float yOffset)
	{
		Bounds bounds = _mapCamera.Bounds;
		bounds.center += new Vector3(0F, yOffset, 0F);

		MapWorld viewable = worlds.Length > 0 ? worlds[0] : null;
		float best = 0F;
		for (int i = 0; i < worlds.Length; i++)
		{
			float percentage = worlds[i].GetCameraPercentage(bounds);
			if (percentage > best)
			{
				best = percentage;
				viewable = worlds[i];
			}
		}
		return viewable;
	}

	/// <summary>
	/// The marker of the level, or null.
	/// </summary>
	public MapLevel GetLevel(int worldId, int levelId)
	{
		for (int i = 0; i < levels.Length; i++)
		{
			if (levels[i].WorldId == worldId && levels[i].LevelId == levelId)
			{
				return levels[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Each level chest is set up with the level the player finished last; back from winning a
	/// chest's level, that chest opens.
	/// </summary>
	private void SetupChests()
	{
		Data.LevelInfo finished = GetLastFinished();
		if (finished == null)
		{
			return;
		}

		bool isJustWon = MonoSingleton<SceneChanger>.Instance.PreviousScene == EScene.Game && LevelController.LastPlayed == finished;
		foreach (MapChest chest in GetComponentsInChildren<MapChest>(true))
		{
			chest.SetupChest(finished, isJustWon);
			if (isJustWon)
			{
				chest.Unlock(finished);
			}
		}
	}

	/// <summary>
	/// The level before the last unlocked one, in map order; null before any is finished.
	/// </summary>
	private static Data.LevelInfo GetLastFinished()
	{
		Data.LevelInfo last = DataStorage.Worlds.GetLastUnlocked();
		Data.LevelInfo previous = null;
		for (int i = 0; i < DataStorage.Worlds.Count; i++)
		{
			Data.World world = DataStorage.Worlds.GetAt(i);
			for (int j = 0; j < world.Count; j++)
			{
				if (world.GetAt(j) == last)
				{
					return previous;
				}
				previous = world.GetAt(j);
			}
		}
		return previous;
	}

	/// <summary>
	/// The boat sails once the title is gone and the map shows.
	/// </summary>
	private System.Collections.IEnumerator SailToUnlockedWorld()
	{
		Data.LevelInfo last = DataStorage.Worlds.GetLastUnlocked();
		int worldId = last != null ? last.WorldId : 0;
		int previousWorldId = setupWorldId;
		setupWorldId = worldId;
		if (previousWorldId == 0 || worldId <= previousWorldId)
		{
			yield break;
		}

		UIManager manager = MonoSingleton<UIManager>.Instance;
		while (manager.GetForm<UIFormMain>().IsVisible || !manager.GetForm<UIFormMap>().IsVisible)
		{
			yield return null;
		}

		for (int i = 0; i < worlds.Length; i++)
		{
			if (worlds[i].WorldId == worldId && worlds[i].Boat != null)
			{
				worlds[i].Boat.Play(worldId);
			}
		}
	}

	/// <summary>
	/// An unlocked level plays: it takes one energy when it requires energy, and with none left the
	/// energy shop opens instead. A locked level does nothing.
	/// </summary>
	private void OnLevelClicked(InteractiveMapElement element)
	{
		MapLevel marker = (MapLevel)element;
		Data.LevelInfo info = DataStorage.Worlds.Get(marker.WorldId).Get(marker.LevelId);
		if (info == null || !info.IsUnlocked)
		{
			return;
		}

		if (info.RequiresEnergy && !MonoSingleton<Energy>.Instance.UseEnergy())
		{
			MonoSingleton<UIManager>.Instance.GetForm<UIFormShopEnergy>().SetVisibility(true);
			return;
		}

		_mapCamera.SetInputEnabled(false);
		LevelController.Play(info);
	}
	#endregion
}
