using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// LevelGenerator Class.
/// </summary>
public class LevelGenerator : MonoBehaviour
{
  /// <summary>
  /// A reference to the level controller.
  /// </summary>
  [SerializeField]
  protected LevelController controller;

  /// <summary>
  /// The amount of waves that will be generated.
  /// </summary>
  [SerializeField]
  protected int _waveCount;

  /// <summary>
  /// Determine whether to use the layer types as configured on the level.
  /// </summary>
  [SerializeField]
  protected bool _useLayerTypes;

  /// <summary>
  /// Determines whether to automate the invulnerable fix.
  /// This will add exploade units if invulnerables are used and no other way to kill em.
  /// </summary>
  [SerializeField]
  protected bool _autoFixInvulnerableUnits;

  /// <summary>
  /// A check to see if there are invulnerable unit types in the selected units.
  /// </summary>
  private bool containsInvulnerable;

  /// <summary>
  /// A check to see if there are explodable unit types in the selected units.
  /// </summary>
  private bool containsExplodable;

  /// <summary>
  /// A check to see if there are ability drop unit types in the selected units.
  /// </summary>
  private bool containsAbailityDrop;

  /// <summary>
  /// A check to see if there are berzerker unit types in the selected units.
  /// </summary>
  private bool containsBerzerker;

  /// <summary>
  /// The level generator's units that it can generate with.
  /// </summary>
  /// <remarks>
  /// The index is the unit id and the value is a boolean to check if the unit type is activated.
  /// </remarks>
  [SerializeField]
  private int[] _selectedUnits = new int[] { };

  /// <summary>
  /// A list of Pattern Collections.
  /// This will be used to generate waves to fit the selected difficulty.
  /// </summary>
  [SerializeField]
  protected Data.PatternCollection[] _patternCollections = new Data.PatternCollection[] { };

  /// <summary>
  /// The lower threashold to check if a wave has a valid time to be grouped.
  /// </summary>
  /// <remarks>
  /// The default value is set to 4 seconds, which seems like a healthy amount.
  /// </remarks>
  [SerializeField]
  protected float _groupLowerThreashold = 4.0f;

  /// <summary>
  /// The upper threashold to check if a wave has a valid time to be grouped.
  /// </summary>
  /// <remarks>
  /// The default valde is set to 8 seconds, which seems like a healthy amount.
  /// </remarks>
  [SerializeField]
  protected float _groupUpperThreashold = 8.0f;

  /// <summary>
  /// Check to see whether the generated waves should keep the unit patterns.
  /// </summary>
  [SerializeField]
  protected bool _keepUnitPatterns = true;

  /// <summary>
  /// Check to see whether the generated waves should keep the unit patterns for single units.
  /// </summary>
  [SerializeField]
  protected bool _keepSingleUnitPatterns = true;

  /// <summary>
  /// A list of patterns retrieved from the series.
  /// </summary>
  private System.Collections.ArrayList _patterns = new System.Collections.ArrayList();

  /// <summary>
  /// A list of patterns that will be used.
  /// </summary>
  private ArrayList patternsToUse = new ArrayList();

  /// <summary>
  /// Retrieves and sets the selected units the level generator will use to build waves.
  /// </summary>
  public int[] SelectedUnits
  {
    get { return _selectedUnits; }
    set { _selectedUnits = value; }
  }

  /// <summary>
  /// Retrieves and sets the wave count the level generator will build.
  /// </summary>
  public int WaveCount
  {
    get { return _waveCount; }
    set { _waveCount = value; }
  }

  /// <summary>
  /// Retrieves and sets the pattern collections the level generator will use.
  /// </summary>
  public Data.PatternCollection[] Patterns
  {
    get { return _patternCollections; }
    set { _patternCollections = value; }
  }

  /// <summary>
  /// Retrieves and sets the boolean checking if it should use the layer types as set on the level.
  /// </summary>
  public bool UseLayerTypes
  {
    get { return _useLayerTypes; }
    set { _useLayerTypes = value; }
  }

  /// <summary>
  /// Retrieves and sets the boolean check to automate the invulnerable fix.
  /// This will add exploade units if invulnerables are used and no other way to kill em.
  /// </summary>
  public bool AutoFixInvulnerableUnits
  {
    get { return _autoFixInvulnerableUnits; }
    set { _autoFixInvulnerableUnits = value; }
  }

  /// <summary>
  /// Operations done when the script instance is being loaded.
  /// </summary>
  protected virtual void Awake()
  {
    controller = GameObject.FindObjectOfType<LevelController>();
  }

  /// <summary>
  /// Generates all valid patterns from all levels from the selected world and levels.
  /// </summary>
  public void GetPatternsFromSettings()
  {
    for (int i = 0; i < _patternCollections.Length; ++i)
    {
      Data.PatternCollection pCollection = _patternCollections[i];
      // The collection is passed by ref so a struct-typed collection would be written back; the
      // patterns are added to its Patterns list in place.
      GetPatternsFromInterval(ref pCollection);

      // Groups give their parts, so a wave drawn anew always finds a plain pattern.
      foreach (object pattern in pCollection.Patterns)
      {
        if (pattern is Data.MultiGeneratorPattern)
        {
          _patterns.AddRange(((Data.MultiGeneratorPattern) pattern).Patterns);
        }
        else
        {
          _patterns.Add(pattern);
        }
      }
    }
  }

  /// <summary>
  /// Get patterns from interval.
  /// </summary>
  /// <param name="pCollection">The pattern collection whose interval is read and whose patterns are filled.</param>
  private void GetPatternsFromInterval(ref Data.PatternCollection pCollection)
  {
    Data.GeneratorInterval interval = pCollection.Interval;

    int fromWorldId = interval.FromWorldId;
    int fromLevelId = interval.FromLevelId;

    int toWorldId = interval.ToWorldId;
    int toLevelId = interval.ToLevelId;

    Data.WorldList worlds = DataStorage.Worlds;

    // Se if the world where to stop is out of bounds.
    toWorldId = Mathf.Min(worlds.Count, toWorldId);

    for (int w = fromWorldId; w <= toWorldId; w++)
    {
      // Retrieve the world data.
      Data.World world = worlds.Get(w);

      // The interval ends at ToLevelId in its last world; every other world is read to its full
      // level count.
      int levelCount = (w == interval.ToWorldId) ? toLevelId : world.Count;

      // Check if the bounds are not less or greater then the actual level count.
      fromLevelId = Mathf.Clamp(fromLevelId, 0, world.Count);

      // Get all levels.
      for (int l = fromLevelId; l <= levelCount; l++)
      {
        // Get the level
        Data.LevelInfo levelInfo = world.Get(l);
        // Level ids outside the world give null and are skipped.
        if (levelInfo == null)
        {
          continue;
        }

        // Get the actual level data.
        Data.Level level = DataStorage.GetLevel(levelInfo.LevelId);

        // Multi Pattern.
        Data.MultiGeneratorPattern pattern = new Data.MultiGeneratorPattern();

        // Get the patterns from the level.
        for (int wl = 0; wl < level.WaveLayers.Length; wl++)
        {
          // Get the wave layers.
          Data.WaveLayer layer = level.WaveLayers[wl];

          // Get the waves that are in it.
          // The level as set will only contain 1 wave layer object.
          Data.WaveObjectLayer[] layers = layer.Objects;

          // Default pattern.
          Data.GeneratorPattern waveObjects = new Data.GeneratorPattern();

          for (int i = 0; i < layers.Length; i++)
          {
            // Get all waveobjects in the layer.
            Data.WaveObject[] waves = layers[i].Objects;

            // Each object layer overwrites the previous result, so only the last object layer of a
            // wave layer forms the pattern.
            waveObjects = GetPatternFromWave(waves, layer);
          }

          // It is to be ignored if it has less than 3 units.
          if (waveObjects.Positions.Length < 3)
          {
            continue;
          }

          // A wave whose time falls in [lower, upper) starts a group; once a group is open every
          // later wave joins it until it is closed.
          if ((layer.Time >= this._groupLowerThreashold && layer.Time < this._groupUpperThreashold) || pattern.Patterns.Length > 0)
          {
            pattern.AddPattern(waveObjects);

            // An EndDelay wave or one longer than the upper threshold closes the group; a time
            // exactly equal to the upper threshold neither starts nor closes a group.
            if (layer.Type == EWaveType.EndDelay || layer.Time > this._groupUpperThreashold)
            {
              // Do not add the same patterns.
              if (!pCollection.Patterns.Contains(pattern))
              {
                pCollection.Patterns.Add(pattern);
              }

              // Instantiate new multi generator pattern.
              pattern = new Data.MultiGeneratorPattern();
            }

            // Grouped waves are never also added as single patterns.
            continue;
          }

          // Do not add the same patterns.
          if (!pCollection.Patterns.Contains(waveObjects) && waveObjects.Positions.Length > 3)
          {
            // Single patterns need more than 3 units here, while the earlier check only drops
            // fewer than 3, so waves of exactly 3 units are only used inside groups.
            pCollection.Patterns.Add(waveObjects);
          }
        }

        // A group still open at the level's end closes with it.
        if (pattern.Patterns.Length > 0 && !pCollection.Patterns.Contains(pattern))
        {
          pCollection.Patterns.Add(pattern);
        }
      }

      // A later world is read from its first level.
      fromLevelId = 1;
    }
  }

  /// <summary>
  /// Builds one pattern from a wave's objects, copying the layer's wave type; the time is kept only
  /// for StartDelay layers.
  /// </summary>
  private Data.GeneratorPattern GetPatternFromWave(Data.WaveObject[] waveObjects, Data.WaveLayer layer)
  {
    Data.GeneratorPattern pattern = new Data.GeneratorPattern();

    for (int i = 0; i < waveObjects.Length; i++)
    {
      Data.WaveObject waveObject = waveObjects[i];
      pattern.AddToPositions(new Data.PatternPosition(waveObject.Position, waveObject.Lane, waveObject.UnitId));
    }

    pattern.WaveType = layer.Type;

    // Set the time if the wave is a delay type.
    if (layer.Type == EWaveType.StartDelay)
    {
      pattern.Time = layer.Time;
    }

    return pattern;
  }

  /// <summary>
  /// Generates a level.
  /// </summary>
  /// <param name="level">The actual level data.</param>
  /// <param name="info">The level information.</param>
  /// <param name="normalizedDifficulty">The normalized difficulty.</param>
  public void GenerateLevel(Data.Level level, Data.LevelInfo info, float normalizedDifficulty)
  {
    // Set the patterns based on a difficulty.
    GetPatternsFromDifficulty(normalizedDifficulty);

    // The difficulty overload must run first, since this overload reads patternsToUse, which only
    // the difficulty step fills.
    GenerateLevel(level, info);
  }

  /// <summary>
  /// Generates a level.
  /// </summary>
  /// <param name="level">The actual level data.</param>
  /// <param name="info">The level information.</param>
  public virtual void GenerateLevel(Data.Level level, Data.LevelInfo info)
  {
    // The wave array is replaced only when its size differs from the wave count, so existing
    // layers are overwritten in place otherwise.
    if (level.WaveLayers.Length != _waveCount)
    {
      // Generate new wave layers.
      level.SetWaves(new Data.WaveLayer[_waveCount]);
    }

    for (int i = 0; i < _waveCount; i++)
    {
      // Needs patternsToUse to hold at least _waveCount entries, or the index into it is out of
      // range.
      GenerateWave(level, i);
    }

    // Set the layer informations.
    for (int i = 0; i < level.WaveLayers.Length; i++)
    {
      // The built layer information is not stored on the level.
      Data.LayerInformation layerInformation = new Data.LayerInformation();
      Data.LayerInformation.Information layer = new Data.LayerInformation.Information();
      layer.IsActive = true;
      layerInformation.SetLayers(new Data.LayerInformation.Information[] { layer });
    }
  }

  public void GenerateWave(Data.Level level, int waveIndex, bool forceGenerateNewPattern = false)
  {
    // The pattern comes from the list built for the current difficulty, one entry per wave index.
    Data.GeneratorPattern pattern = (Data.GeneratorPattern) patternsToUse[waveIndex];

    if (forceGenerateNewPattern)
    {
      bool generated = false;

      while (!generated)
      {
        // The int overload of Random.Range excludes the maximum. The loop repeats until it hits a
        // plain GeneratorPattern.
        int patternIndex = UnityEngine.Random.Range(0, _patterns.Count);
        object tempPattern = _patterns[patternIndex];
        Type tempType = tempPattern.GetType();

        if (tempType == typeof(Data.GeneratorPattern))
        {
          pattern = (Data.GeneratorPattern) tempPattern;
          generated = true;
        }
      }
    }

    // Get all positions from the pattern.
    Data.PatternPosition[] positions = pattern.Positions;

    // Get a random unit to use.
    int unit = UnityEngine.Random.Range(0, _selectedUnits.Length);

    TemporaryWave wave = new TemporaryWave();

    // Place all units the correct position on screen with their lanes.
    for (int i = 0; i < positions.Length; i++)
    {
      Data.PatternPosition position = positions[i];

      // Set the unit.
      if (!pattern.IsSingleUnit() || !_keepSingleUnitPatterns)
      {
        unit = UnityEngine.Random.Range(0, _selectedUnits.Length);
      }

      // Stored pattern unit ids are zero-based and selected unit ids are one-based; both are
      // turned into one-based ids, then shifted back by one for the lookup.
      int unitId = _keepUnitPatterns ? position.unitId + 1 : _selectedUnits[unit];
      Data.Unit tempUnit = DataStorage.Units.Get(unitId - 1);

      // Add the wave object.
      wave.AddUnit(position.position, position.lane, tempUnit.Id);
    }

    // Create new wave data.
    Data.WaveLayer waveLayer = new Data.WaveLayer();

    // Set the wave layer objects.
    Data.WaveObjectLayer tempWaveObjects = wave.GetObjectLayer();

    Data.WaveObjectLayer[] objectLayers = new Data.WaveObjectLayer[] { tempWaveObjects };

    // Mark the layer as delay if needed, without the 2 second difference.
    if (this._useLayerTypes)
    {
      if (pattern.WaveType == EWaveType.StartDelay)
      {
        waveLayer = new Data.WaveLayer(EWaveType.StartDelay, pattern.Time, objectLayers);
      }
      else
      {
        waveLayer = new Data.WaveLayer(pattern.WaveType, objectLayers);
      }
    }
    else
    {
      waveLayer = new Data.WaveLayer(EWaveType.Time, objectLayers);
    }

    // Set the generated wave.
    level.WaveLayers[waveIndex] = waveLayer;
  }

  /// <summary>
  /// Sets the pattern collection to use based on difficulty.
  /// </summary>
  /// <param name="normalizedDifficulty">Normalized difficulty.</param>
  private void GetPatternsFromDifficulty(float normalizedDifficulty)
  {
    // Find which pattern collection to use.
    // One pattern collection has a difficulty range.
    float normalizedDelta = 1.0f / _patternCollections.Length;

    // If no slice matches, as for a difficulty outside [0, 1], a new empty collection is used.
    Data.PatternCollection collection = new Data.PatternCollection();
    // Loop through.
    for (int i = 0; i < _patternCollections.Length; i++)
    {
      float lowerThreashold = normalizedDelta * i;
      float upperThreashold = normalizedDelta * (i + 1);

      if (normalizedDifficulty >= lowerThreashold && normalizedDifficulty <= upperThreashold)
      {
        collection = _patternCollections[i];
        break;
      }
    }

    // Remove all multi patterns within the pattern collection and add them into the list.
    ArrayList tempPatterns = collection.Patterns;

    // Multi patterns are expanded in place: their parts are inserted before them and the multi
    // pattern is then removed.
    for (int i = 0; i < tempPatterns.Count; i++)
    {
      object tempPattern = tempPatterns[i];
      Type tempType = tempPattern.GetType();

      if (tempType == typeof(Data.MultiGeneratorPattern))
      {
        // Get the patterns.
        Data.MultiGeneratorPattern multiPatterns = (Data.MultiGeneratorPattern) tempPattern;
        Data.GeneratorPattern[] patterns = multiPatterns.Patterns;

        for (int j = 0; j < patterns.Length; j++)
        {
          // Insert at the same index.
          tempPatterns.Insert(i + j, patterns[j]);
        }

        tempPatterns.Remove(tempPattern);
      }
    }

    // The patterns that are supported by the units of a randomly picked pattern.
    ArrayList validPatterns = new ArrayList();
    int first = UnityEngine.Random.Range(0, tempPatterns.Count);
    int draws = 0;

    // Loop through while the patterns that could be picked are more than the waves that will be
    // generated; the picks go on from a random one, and once every pattern was picked the last
    // pick's patterns are used.
    while (true)
    {
      // Reset array.
      validPatterns = new ArrayList();

      // Get a pattern.
      Data.GeneratorPattern spawnPattern = (Data.GeneratorPattern) tempPatterns[(first + draws) % tempPatterns.Count];

      // Find the patterns that are supported by the selected patterns.
      int[] spawnUnitIds = spawnPattern.LevelUnitIds;

      for (int i = 0; i < tempPatterns.Count; i++)
      {
        // Multi patterns SHOULD be removed and converted to normal patterns.
        Type tempType = tempPatterns[i].GetType();
        if (tempType != typeof(Data.GeneratorPattern))
        {
          continue;
        }

        Data.GeneratorPattern pattern = (Data.GeneratorPattern) tempPatterns[i];
        if (pattern.IsValid(spawnUnitIds))
        {
          validPatterns.Add(pattern);
        }
      }

      if (validPatterns.Count > _waveCount || ++draws >= tempPatterns.Count)
      {
        break;
      }
    }

    patternsToUse.Clear();

    for (int i = 0; i < _waveCount; ++i)
    {
      // Patterns are drawn with repetition; the maximum is exclusive.
      int patternIndex = UnityEngine.Random.Range(0, validPatterns.Count);
      patternsToUse.Add(validPatterns[patternIndex]);
    }
  }

  /// <summary>
  /// Verifies the selected units and checks whether certains conditions are met before playing.
  /// </summary>
  /// <returns><c>true</c>, if unit selection was verified, <c>false</c> otherwise.</returns>
  public bool VerifyUnitSelection()
  {
    // An empty selection passes, since no unit can be invulnerable.
    if (_selectedUnits.Length == 0)
    {
      return true;
    }

    containsInvulnerable = false;
    containsExplodable = false;
    containsAbailityDrop = false;
    containsBerzerker = false;

    for (int i = 0; i < _selectedUnits.Length; ++i)
    {
      // Get the unit from the ID - 1.
      Data.Unit unit = DataStorage.Units.Get(_selectedUnits[i] - 1);
      Data.Ability[] abilities = unit.Behaviour.Abilities;

      for (int ab = 0; ab < abilities.Length; ab++)
      {
        Type type = abilities[ab].GetType();

        if (type == typeof(Data.AbilityInvulnerable))
        {
          containsInvulnerable = true;
        }

        if (type == typeof(Data.AbilityExplode))
        {
          containsExplodable = true;
        }

        if (type == typeof(Data.AbilityDrop))
        {
          containsAbailityDrop = true;
        }

        if (type == typeof(Data.AbilityBerserker))
        {
          containsBerzerker = true;
        }
      }
    }

    // A selection holding an invulnerable unit fails unless some unit has an explode, drop or
    // berserker ability to deal with it.
    if (containsInvulnerable)
    {
      if (!containsExplodable && !containsAbailityDrop && !containsBerzerker)
      {
        return false;
      }
    }

    return true;
  }

  /// <summary>
  /// Temporary wave class used for generator patterns and multi patterns.
  /// </summary>
  public class TemporaryWave
  {
    /// <summary>
    /// Will hold temporary wave objects.
    /// </summary>
    private ArrayList tempUnits = new ArrayList();

    /// <summary>
    /// Adds a new wave object to the temporary wave.
    /// </summary>
    /// <param name="position">The spawn position.</param>
    /// <param name="lane">The spawn lane.</param>
    /// <param name="unitId">The unitId.</param>
    public void AddUnit(float position, int lane, int unitId)
    {
      tempUnits.Add(new Data.WaveObject(lane, unitId, position));
    }

    /// <summary>
    /// Returns all positions in a wave object layer object.
    /// </summary>
    /// <returns>The object layer.</returns>
    public Data.WaveObjectLayer GetObjectLayer()
    {
      // Create new store.
      Data.WaveObject[] waveObjects = new Data.WaveObject[tempUnits.Count];

      // Loop and set.
      for (int i = 0; i < waveObjects.Length; i++)
      {
        waveObjects[i] = (Data.WaveObject) tempUnits[i];
      }

      // Create and return.
      return new Data.WaveObjectLayer(waveObjects);
    }
  }
}
