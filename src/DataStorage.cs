using Data;

/// <summary>
/// Holds the game data that Storage loads from Resources/Data, each part loaded on first use.
/// </summary>
public static class DataStorage
{
	#region Fields
	private static Configuration configuration;
	private static WorldList worlds;
	private static UnitList units;
	private static EquipmentList equipment;
	private static ConsumableList consumables;
	private static ObjectiveList objectives;
	private static AssetList assets;
	#endregion


	#region Properties
	public static Configuration Configuration { get { return configuration ?? (configuration = Storage.Get<Configuration>()); } }
	public static UnitList Units { get { return units ?? (units = Storage.Get<UnitList>()); } }
	public static ConsumableList Consumables { get { return consumables ?? (consumables = Storage.Get<ConsumableList>()); } }
	public static ObjectiveList Objectives { get { return objectives ?? (objectives = Storage.Get<ObjectiveList>()); } }
	public static AssetList Assets { get { return assets ?? (assets = Storage.Get<AssetList>()); } }

	/// <summary>
	/// The worlds with the saved progress applied.
	/// </summary>
	public static WorldList Worlds
	{
		get
		{
			if (worlds == null)
			{
				worlds = Storage.Get<WorldList>();
				worlds.LoadPrefsData();
			}
			return worlds;
		}
	}

	/// <summary>
	/// The equipment with the saved unlocks applied.
	/// </summary>
	public static EquipmentList Equipment
	{
		get
		{
			if (equipment == null)
			{
				equipment = Storage.Get<EquipmentList>();
				equipment.LoadPrefsData();
			}
			return equipment;
		}
	}
	#endregion


	#region Methods
	/// <summary>
	/// The level layout stored as Data/Level/Level&lt;levelId&gt;.
	/// </summary>
	public static Level GetLevel(int levelId)
	{
		return Storage.Get<Level>(levelId);
	}

	public static T LoadFile<T>() where T : new()
	{
		return Storage.Get<T>();
	}

	public static T LoadFile<T>(string filename) where T : new()
	{
		return Storage.Get<T>(filename);
	}
	#endregion
}
