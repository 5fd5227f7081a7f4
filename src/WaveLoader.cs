/*
 * Builds a level's waves, prebuilds one pool per unit id sized for overlap between consecutive
 * waves, and steps through the waves while playing. Prepare creates the WaveLoaded list, sets up
 * wave options and awaits AsyncSetupUnits. DoUpdate then waits out startTimer in Preloading before
 * loading the first wave, and in Running moves current on when a wave stops running. While a
 * Condition wave is tracked in conditional, the ConditionalRepeatable waves after it are cycled;
 * once it ends, they are skipped. Events report the start of the run, each wave's start and
 * depletion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using WaveObject = Data.WaveObject;
using WaveObjectLayer = Data.WaveObjectLayer;
using WaveLayer = Data.WaveLayer;
using WaveLayerInformation = Data.WaveLayerInformation;
using Unit = Data.Unit;
using LayerInformation = Data.LayerInformation;

public class WaveLoader : ObjectLoader
{
		public enum State : byte
		{
				Waiting,
				Preloading,

				Running,
				Done,
		}

		[Header("State")]
		[SerializeField]
		private State _state = State.Preloading;
		/// <summary>
		/// Holds the state Pause replaced, so Unpause can restore it.
		/// </summary>
		private State pausedState = State.Running;

		[SerializeField]
		[Header("Spawn")]
		private Transform spawnTransform;
	[SerializeField]
	private Transform startTriggerTransform;
	[SerializeField]
	private Transform lateStartTriggerTransform;

	[SerializeField]
	[Header("StartTime")]
	private float timeBeforeStart = 1f;
	private float startTimer;
	
	private WaveLoaded[] waves = new WaveLoaded[0];
	private Data.WaveOption[] options = new Data.WaveOption[0];
	
	private int current;
	/// <summary>
	/// Index of the Condition wave in force, or -1; LoadWave sets it only while it is -1.
	/// </summary>
	private int conditional = -1;
	
	public int startIndex;

	[HideInInspector]
	[SerializeField]
	private bool _isLoading = true;
	
	public State Current{get{return _state;}}
	
	public int CurrentWaveIndex{get{return current;}}
	public int CurrentWaveId{get{return (current >= 0 && current<waves.Length) ? waves[current].WaveId : -1;}}
	public string CurrentWaveName{get{return (current >= 0 && current<waves.Length) ? waves[current].WaveName : "Unknown";}}
	
	public int WaveCount{get{ return waves.Length;}}

	public System.Action onWavesStarted;
	public System.Action onWavesDepleted;

	public System.Action<int> onWavePreStarted;
	public System.Action<int> onWaveStarted;

	public bool IsLoading {get{ return _isLoading;}}
	
	void Start()
	{
		Camera cam = Camera.main;
		Vector3 p = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height * 0.5f));

		float startXDistance = startTriggerTransform.position.x - lateStartTriggerTransform.position.x;
		float spawnXDistance = spawnTransform.position.x - lateStartTriggerTransform.position.x;
		// The late start trigger moves to just inside the right screen edge at mid height; the
		// start trigger and spawn point keep their earlier x offsets from it, so all three shift
		// together with the screen width.
		lateStartTriggerTransform.position = new Vector3(p.x - lateStartTriggerTransform.GetComponent<Collider2D>().bounds.extents.x - 0.5f, 1f, 0f);

		startTriggerTransform.position = new Vector3(lateStartTriggerTransform.position.x + startXDistance, startTriggerTransform.position.y, 0f);
		spawnTransform.position = new Vector3(lateStartTriggerTransform.position.x + spawnXDistance, spawnTransform.position.y, 0f);
	
	}

	public IEnumerator Prepare(WaveLayerInformation information, WaveLayer[] layers, params Data.WaveOption[] options)
	{
			Clear();
		
			Data.Layer<WaveObjectLayer>[] waveLayers = Data.LayerUtility.GetAvailableLayers(layers, information.Information);
			waves = new WaveLoaded[waveLayers.Length];
			for(int i=0;i<waveLayers.Length;++i)
			{
					
					WaveLayer layer = (WaveLayer)waveLayers[i];
					LayerInformation li = information.GetLayer(layer.Id);
					// Only the last wave gets isLastLayer true, so only it has no timeout in
					// Normal, repeatable and Survive waves.
					waves[i] = new WaveLoaded(layer, li, i + 1 == waveLayers.Length, spawnTransform.position);
			}
			
			uniqueUnitIds.Clear();
			uniqueUnitIds.AddRange(GetUniqueUnitIds());
			
			SetupWaveOptions(options);
			
			// The first wave is not loaded here; UpdatePreloading loads it once startTimer, set by
			// Clear, runs out.
			yield return StartCoroutine(AsyncSetupUnits());
			
			current = startIndex;
			
			_state = State.Preloading;
			
			_isLoading = false;
			yield return null;
	}
	/// <summary>
	/// Restart variant: pauses children, keeps pools for unit ids still used, destroys pools for
	/// ids no longer present, and resumes immediately in Running from the first wave.
	/// </summary>
	public IEnumerator Prepare(WaveLayer[] layers, params Data.WaveOption[] options)
	{
			Clear();

			// Children stay paused while pools are rebuilt and resume after the start wave is
			// loaded.
			SetPlayState(EPlayState.Paused);
			yield return null;

			waves = new WaveLoaded[layers.Length];
			for(int i=0;i<layers.Length;++i)
			{
					
					WaveLayer layer = layers[i];
					waves[i] = new WaveLoaded(layer, (i + 1) == layers.Length, spawnTransform.position);
			}

			List<int> oldUniqueUnitIds = new List<int>(uniqueUnitIds);
			
			uniqueUnitIds.Clear();
			uniqueUnitIds.AddRange(GetUniqueUnitIds());


			// After this loop uniqueUnitIds holds only new ids, so AsyncSetupUnits creates pools
			// just for those; then it holds every id again.
			for(int i = 0;i<oldUniqueUnitIds.Count;++i)
			{
					int index = uniqueUnitIds.IndexOf(oldUniqueUnitIds[i]);

					if(index == -1)
					{
							Pool.Destroy(oldUniqueUnitIds[i] + 1024);
					}
					else
					{
							uniqueUnitIds.RemoveAt(index);
					}
			}

			SetupWaveOptions(options);

			yield return StartCoroutine(AsyncSetupUnits());
			// The full id set is restored so a later restart can compare against it.
			uniqueUnitIds.Clear();
			uniqueUnitIds.AddRange(GetUniqueUnitIds());
			
			current = startIndex;
			// This variant loads the start wave at once, skipping the Preloading delay and
			// onWavesStarted.
			LoadWave(current);
			
			_state = State.Running;
			SetPlayState(EPlayState.Playing);
			
			_isLoading = false;
			yield return null;
	}

	public IEnumerator PostSetup()
	{
			for(int i = 0;i<options.Length;++i)
			{
					options[i].PostSetup(waves);
			}		
			yield return null;
	}

	private void SetupWaveOptions(Data.WaveOption[] options)
	{
			Data.WaveOptionDrop optionDrop = null;
			if(WaveUtility.TryGetWaveOption<Data.WaveOptionDrop>(options, out optionDrop))
			{
					optionDrop.Merge(DataStorage.Configuration.OptionDrop);
			}
			else
			{
					// Without a drop option in the list, the configured default drop option is
					// added to the options.
					ArrayUtility.Add<Data.WaveOption>(ref options, DataStorage.Configuration.OptionDrop);
			}
			
			for(int i=0;i<options.Length;++i)
			{
					Data.WaveOption option = options[i];
					
					option.Clear();
					option.Setup(waves);
			}
			
			this.options = options;
	}

	private List<int> uniqueUnitIds = new List<int>(8);
	private IEnumerator AsyncSetupUnits()
	{
			int[] counts = new int[uniqueUnitIds.Count];
			int[] maxCounts = new int[uniqueUnitIds.Count];
			int[] previous = new int[uniqueUnitIds.Count];

			for(int i=0;i<waves.Length;++i)
			{
					WaveLoaded wave = waves[i];
					
					for(int j=0;j<counts.Length;j++)
					{
							int unitId = uniqueUnitIds[j];
							int count = wave.GetUnitCount(unitId);
							
							// A pool must hold one wave's units plus half the previous wave's,
							// rounded up, as those may still be alive; e.g. 4 then 6 of an id
							// needs 6 + 2 = 8.
							int needed = count + Mathf.CeilToInt(previous[j] * 0.5f);
							previous[j] = count;
							
							// maxCounts sums every wave, capping a pool at the total number of
							// units ever spawned for that id, e.g. min(8, 10) = 8.
							maxCounts[j]+= count;
							
							if(needed > counts[j])
							{
									counts[j] = needed;
							}
					}
			}
			
			UnitController[] templates = new UnitController[counts.Length];
			for(int i=0,iMax = counts.Length;i<iMax;++i)
			{
					Unit unit = DataStorage.Units.Get(uniqueUnitIds[i]);
					
					GameObject unitObject = new GameObject("Unit");
					unitObject.transform.parent = transform;

					UnitController controller = unitObject.AddComponent<UnitController>();
					templates[i] = controller;

					// All templates set up at the same time; the next loop waits on each in turn.
					StartCoroutine(controller.Setup(unit));
			}

			for(int i = 0;i<templates.Length;++i)
			{
					while(templates[i].IsLoading)
					{
							yield return null;
					}
			}

			for(int i=0,iMax = counts.Length;i<iMax;++i)
			{
					UnitController controller = templates[i];

					Pool.Create
					(
						controller,
						Mathf.Min(counts[i], maxCounts[i])
					);
					// The template is deactivated after its pool is built, and one frame passes
					// per pool.
					controller.gameObject.SetActive(false);
					yield return null;
			}
			
			yield return null;
	}

	public void DoUpdate(float dt)
	{
		// Besides this check, the Waiting and Done states are never updated.
		if(PlayState != EPlayState.Playing)
		{
			return;
		}
		if(_state == State.Preloading)
		{
		    UpdatePreloading(dt);
		}
		else if(_state == State.Running)
		{
		    UpdateRunning(dt);
		}
	}

	private void UpdatePreloading(float dt)
	{
		startTimer -= dt;
		if(startTimer > 0f)
		{
		    return;
		}

		if(LoadWave(current))
		{
		    _state = State.Running;
		    if(onWavesStarted != null)
		    {
		    	onWavesStarted();
		    }
		}
		else
		{
		    _state = State.Done;
		    if(onWavesDepleted != null)
		    {
		    	onWavesDepleted();
		    }
		}
	}

	private void UpdateRunning(float dt)
	{
		// Earlier waves keep updating so partially ended waves can still finish, those before the
		// conditional wave too once no wave follows it; the conditional wave is updated separately.
		for(int i = 0;i<Mathf.Max(current, conditional);++i)
		{
		    WaveLoaded wave = waves[i];

		    if(i == conditional)
		    {
		    	continue;
		    }

		    if(wave.State != WaveLoaded.EState.Ended)
		    {
		    	wave.DoUpdate(dt);
		    }
		}

		if(conditional != -1)
		{
			UpdateConditional(dt);
		}
		else if(!UpdateCurrent(dt))
		{
			// current may reach waves.Length; LoadWave then fails, and Done is set only once every
			// wave has Ended.
			current = Mathf.Clamp(current + 1, 0, waves.Length);
			
		    if(!LoadWave(current) && CheckAllWavesAreDone())
		    {
		    	_state = State.Done;
		    	if(onWavesDepleted != null)
		    	{
		    		onWavesDepleted();
		    	}
		    }
		}
	}

	private bool UpdateCurrent(float dt)
	{
		// Returning false past the end makes the caller try to advance.
		if(waves.Length <= current)
		{
			return false;
		}

		WaveLoaded wave = waves[current];

		wave.DoUpdate(dt);

		// PartiallyEnded counts as not running, so the next wave starts while this one's units
		// remain.
		return wave.State == WaveLoaded.EState.Running;
	}

	private void UpdateConditional(float dt)
	{
		WaveLoaded wave = waves[conditional];
		wave.DoUpdate(dt);

		if(wave.State == WaveLoaded.EState.Running)
		{
			return;
		}
		
		if(wave.State == WaveLoaded.EState.PartiallyEnded)
		{
			// With the condition wave itself current, the first repeatable wave after it is
			// loaded; if there is none, current becomes -1 and only the condition wave is updated.
			if(current == conditional)
			{
				int index;
				if(TryGetNextConditionalRepeatable(out index))
				{
		            if(LoadWave(index))
		            {
                        current = index;
                    }
                    else
                    {
                        current = -1;
                    }
				}
				else
				{
					current = -1;
				}
			}
			else if(current != -1)
			{
				// With a repeatable wave current, the next repeatable wave is loaded when it stops
				// running, wrapping around the block.
				if(!UpdateCurrent(dt))
				{
					int index;
					if(TryGetNextConditionalRepeatable(out index))
					{
			            if(LoadWave(index))
			            {
	                        current = index;
	                    }
					}
					else
					{
						current = -1;
					}
				}
			}
			return;
		}

		// An Ended condition wave still waits for a running repeatable wave to finish before
		// moving on.
		if(wave.State == WaveLoaded.EState.Ended && current != -1 && UpdateCurrent(dt))
		{
			return;
		}

		// Repeatable waves after the condition are skipped, so current lands on the next wave of
		// another type or on waves.Length.
		current = conditional + 1;
		while(current < waves.Length)
		{
			wave = waves[current];
			if(wave.Type != EWaveType.ConditionalRepeatable)
			{
				break;
			}
			current++;
		}

	    // conditional is cleared before LoadWave so a following Condition wave can be tracked.
	    conditional = -1;
	    if(!LoadWave(current) && CheckAllWavesAreDone())
	    {
	    	_state = State.Done;
	    	if(onWavesDepleted != null)
	    	{
	    		onWavesDepleted();
	    	}
	    }
	}

	private bool CheckAllWavesAreDone()
	{
		for(int i = waves.Length - 1;i>=0;--i)
		{
			if(waves[i].State != WaveLoaded.EState.Ended)
			{
				return false;
			}
		}
		return true;
	}

	public void RestartFrom(int index, bool isRestart = false)
	{
		Pool.ReturnAll(isRestart);
	
		_state = State.Preloading;
		// With the timer at 0, the next DoUpdate loads the wave at index at once, without the
		// start delay.
		startTimer = 0f;
		
		current = index;
		conditional = -1;
		// Waves before index keep their states, and CheckAllWavesAreDone still checks them.
		for(int i=index,iMax = waves.Length;i<iMax;++i)
		{
			waves[i].Restart();
		}
		
		for(int i=0;i<options.Length;++i)
		{
			options[i].Restart(waves);
		}
	}

	
	private bool LoadWave(int index)
	{
	    if(index >= waves.Length)
	    {
	        return false;
	    }

	    WaveLoaded wave = waves[index];
		if(onWavePreStarted != null)
		{
			onWavePreStarted(wave.WaveId);
		}

	    wave.Create();
	    
	    if(conditional == -1)
	    {
	        // A Condition wave loaded while another condition is active is not tracked.
	        conditional = (wave.Type == EWaveType.Condition) ? index : -1;
	    }

		if(onWaveStarted != null)
		{
			onWaveStarted(wave.WaveId);
		}

	    return true;
	}

	public WaveLoaded GetWave(int index)
	{
		if(index < 0 || index >= waves.Length)
		{
			return null;
		}
		return waves[index];
	}
	public WaveObject[] GetAllSpawnableUnits()
	{
		List<WaveObject> objs = new List<WaveObject>();
		for(int i=0;i<waves.Length;++i)
		{
				objs.AddRange(waves[i].GetSpawnableUnits());
		}
		
		return objs.ToArray();
	}
	public WaveObject[] GetAllSpawnableUnits(int startIndex, int length)
	{
		List<WaveObject> objs = new List<WaveObject>();
		// length is clamped to the waves after startIndex; e.g. 5 waves, startIndex 3, length 10
		// gives 2.
		length = Mathf.Clamp(length, 0, waves.Length - startIndex);
		for(int i=startIndex;i<startIndex + length;++i)
		{
				objs.AddRange(waves[i].GetSpawnableUnits());
		}
		
		return objs.ToArray();
	}
   	public T GetOption<T>() where T:Data.WaveOption
   	{
		for(int i=0;i<options.Length;++i)
		{
			Data.WaveOption option = options[i];
			if(option is T)
			{
			    return (T)option;
			}
		}
		return null;
   	}

	public int GetUnitsRemaining()
	{
		int count = 0;
		for(int i=0,iMax = waves.Length;i<iMax;++i)
		{
			// Waves not yet created add their planned units, so this includes waves still to come.
			count+= waves[i].GetUnitCount();
		}
		return count;
	}
	
	public int GetFirstUnfinishedWave()
	{
		for(int i=0,iMax = waves.Length;i<iMax;++i)
		{
			WaveLoaded wave = waves[i];
			if(wave.State != WaveLoaded.EState.Ended
					&& wave.Type != EWaveType.ConditionalRepeatable)
			{
				return i;
			}
		}
		// With every non-repeatable wave Ended, the last index is returned, or -1 when there are
		// no waves.
		return waves.Length - 1;
	}
	
   	
   	private bool TryGetNextConditionalRepeatable(out int index)
   	{
   		int start = conditional + 1;
   		
   		int i = start;
   		for(; i<waves.Length; i++)
   		{
   				if(waves[i].Type != EWaveType.ConditionalRepeatable)
   				{
   						break;
   				}
   		}
   		
   		int count = i - start;
   		// The index cycles through the repeatable block after current; e.g. conditional 2,
   		// repeatables 3 to 5 (count 3), current 5 gives 3 + (6 - 3) % 3 = 3.
   		index = (count != 0) ? start + (current + 1 - start) % count : -1;
   		
   		return count != 0;
   	}


	private bool TryGetLayerInformation(int id, LayerInformation[] layerInformation, out LayerInformation information)
	{
			for(int i=0;i<layerInformation.Length;i++)
			{
					information = layerInformation[i];
					if(information.Id == id)
					{
							return true;
					}
			}

			// On no match the out value is null.
			information = null;
			return false;
	}
	
	private int[] GetUniqueUnitIds()
	{
		// Ids are merged across waves in first-seen order.
		List<int> unitIds = new List<int>(8);
		
		for(int i=0;i<waves.Length;++i)
		{
			WaveLoaded wave = waves[i];
		    int[] layerUnitIds = wave.GetUniqueUnitIds();
		    for(int j=0;j<layerUnitIds.Length;++j)
		    {
		        if(unitIds.Contains(layerUnitIds[j]))
		        {
		        	continue;
		        }
		        unitIds.Add(layerUnitIds[j]);
		    }
		}
		
		return unitIds.ToArray();
	}

   	public void Pause()
   	{
  		// Waiting is neither updated by DoUpdate, so this halts wave progress; Unpause goes back
  		// to the state it was in.
  		if(_state != State.Waiting)
  		{
  			// A second Pause keeps the first saved state instead of saving Waiting.
  			pausedState = _state;
  		}
  		_state = State.Waiting;
   	}
   	public void Unpause()
   	{
   		_state = pausedState;
   	}

	public override void Clear ()
	{
		base.Clear ();

		_isLoading = true;

		// Resetting the timer here gives the next Preloading its start delay; options are cleared
		// but the array is kept.
		startTimer = timeBeforeStart;
		
		_state = State.Waiting;

		waves = new WaveLoaded[0];
		current = startIndex;
		conditional = -1;

		for(int i=0;i<options.Length;++i)
		{
				options[i].Clear();
		}

	}
}
