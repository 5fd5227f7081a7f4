/*
 * Holds one wave's flattened list of unit entries, spawns those units from the pool and counts how
 * many are still alive. Create places each unit at lane offsets from a computed spawn position and
 * subscribes to its return and death events. Either event lowers the count and removes both
 * handlers, so each unit is counted out once. DoUpdate then runs the wave's countdown and, by wave
 * type, moves the state to Ended or PartiallyEnded. Restart puts the wave back to Waiting so
 * Create can run again.
 */
using System.Collections.Generic;
using UnityEngine;

using WaveObject = Data.WaveObject;
using WaveObjectLayer = Data.WaveObjectLayer;
using WaveLayer = Data.WaveLayer;
using WaveLayerInformation = Data.WaveLayerInformation;
using Unit = Data.Unit;
using LayerInformation = Data.LayerInformation;

[System.Serializable]
public class WaveLoaded
{
	[SerializeField]
	private EState _state;
	public EState State{get{ return _state;}}

	[SerializeField]
	private int _unitCount;
	public int UnitCount{get{ return _unitCount;}}

	[SerializeField]
	private WaveLayer waveLayer;

	public EWaveType Type{get{ return waveLayer.Type;}}
	public EWaveConditionType ConditionType{get{ return waveLayer.ConditionType;}}
	
	public int WaveId{get{ return waveLayer.Id;}}
	public string WaveName{get{ return waveLayer.Name;}}

	[SerializeField]
	private WaveObject[] objs = new WaveObject[0];

	public float Time {get; private set;}
	private float timeLeft;
	public float Scale {get; set;}
	public float TimeScale {get; set;}
	
	private Vector3 spawnPosition = Vector3.zero;

	private bool isLastLayer = false;
	private bool isUserControlled = false;

	/// <summary>
	/// Waiting is the default and the state after Restart; PartiallyEnded means the wave timed out
	/// with units still alive.
	/// </summary>
	public enum EState : byte
	{
		Waiting,
		Paused,

		Running,
		PartiallyEnded,
		Ended,
	}
	
	public WaveLoaded(WaveLayer wl, LayerInformation li, bool isLastLayer, Vector3 spawnPosition)
	{
		waveLayer = wl;
		this.isLastLayer = isLastLayer;
		this.spawnPosition = spawnPosition;
		
		// Only the object layers available under the given layer information are kept,
		// concatenated in layer order.
		Data.Layer<WaveObject>[] layers = Data.LayerUtility.GetAvailableLayers(wl.Objects, li);

		List<WaveObject> tempObjs = new List<WaveObject>(32);
		
		for(int i=0;i<layers.Length;++i)
		{
			tempObjs.AddRange(layers[i].Objects);
		}
		
		objs = tempObjs.ToArray();

		Scale = 1f;
		TimeScale = 1f;
	}

	public WaveLoaded(WaveLayer wl, bool isLastLayer, Vector3 spawnPosition)
	{
		waveLayer = wl;
		this.isLastLayer = isLastLayer;
		this.spawnPosition = spawnPosition;

		List<WaveObject> tempObjs = new List<WaveObject>(32);

		for(int i=0;i<wl.Count;++i)
		{
			WaveObjectLayer owl = wl.Objects[i];
			tempObjs.AddRange(owl.Objects);
		}

		objs = tempObjs.ToArray();

		Scale = 1f;
		TimeScale = 1f;
	}

	public void Create()
	{
		Data.Level level = MonoSingleton<LevelController>.Instance.CurrentLevel;
		Time = 0f;
		
		_unitCount = 0;
		
		float xDistance = level.LaneXDistance;
		float yDistance = level.LaneYDistance;
		
		Vector3 spawnPos = WaveUtility.GetSpawnPosition(spawnPosition, level.LaneYStartPosition, yDistance, level.LaneSpawnPosition, level.LaneCount);
        
		for(int i=0,iMax = objs.Length;i<iMax;++i)
		{
			WaveObject wo = objs[i];
			// Unit pools are keyed by unit id plus 1024, the same key WaveLoader uses to create
			// and destroy them.
			IPoolable poolable = Pool.Get(1024 + wo.UnitId);
			UnitController controller = (UnitController)poolable;
            controller.onReturned += OnReturned;

			AiControls controls = controller.Controls as AiControls;
			if(controls != null)
			{
				controls.onStateChanged += OnStateChanged;
			}

			Transform tr = controller.transform;
			// Position is counted in lane-x steps and Lane in lane-y steps; e.g. Position 2, Lane
			// 1 with distances 1.5 and 0.8 gives spawnPos + (3, 0.8, 0).
			tr.position = spawnPos + new Vector3(wo.Position * xDistance, wo.Lane * yDistance, 0f);
			
			float scale = waveLayer.Scale * Scale;
			tr.localScale = new Vector3(scale, scale, scale);
			
			poolable.OnPoolUsed();

			// The wave's time scale times the runtime TimeScale drives both the animator step and
			// the unit's fixed time scale.
			float timeScale = waveLayer.TimeScale * TimeScale;
			controller.Animator.DoReset();
			controller.Animator.DoUpdate(0f, GameTime.TimeScale * timeScale);
			controller.SetUnchangeableTimeScale(timeScale);

			controller.Animator.GetComponent<ZSorting>().Refresh();
            
			_unitCount++;
		}

		// The countdown starts only here, so a wave's time runs from its spawn, not from
		// construction.
		timeLeft = waveLayer.Time;

		_state = EState.Running;
	}

	public WaveObject[] GetSpawnableUnits()
	{
		return objs;
	}
	
	public void DoUpdate(float dt)
	{
		// Time advances before the pause and user-control checks, so it keeps growing in both
		// cases.
		Time += dt * waveLayer.TimeScale;
		if(State == EState.Paused)
		{
			return;
		}

		if(isUserControlled)
		{
			// NOTE: Don't update wave when it is 'User' Controlled
			return;
		}
        
        // EndDelay waves count down only once every unit is gone, so they always finish as Ended,
        // never PartiallyEnded.
        if(Type == EWaveType.EndDelay)
        {
            if(UnitCount != 0)
            {
                return;
            }
            
            timeLeft -= dt;
            if(timeLeft < 0f)
            {
                _state = (UnitCount == 0) ? EState.Ended : EState.PartiallyEnded;
            }

        }
        else if(Type == EWaveType.Normal || Type == EWaveType.ConditionalRepeatable)
        {
            timeLeft -= dt;
            // The last wave never times out and ends only when no unit is left; others become
            // PartiallyEnded on timeout, e.g. timeLeft 0.1, dt 0.2 and 3 units alive.
            if(UnitCount == 0 || (!isLastLayer && timeLeft < 0f))
            {
                _state = (UnitCount == 0) ? EState.Ended : EState.PartiallyEnded;
            }
        }
        else if(Type == EWaveType.Condition)
        {
            if(ConditionType == EWaveConditionType.Survive)
            {
                timeLeft -= dt;
                if(UnitCount == 0 || (!isLastLayer && timeLeft < 0f))
                {
                    _state = (UnitCount == 0) ? EState.Ended : EState.PartiallyEnded;
                }
            }
            else if(ConditionType == EWaveConditionType.AllKilled)
            {
                // The timer only runs from Running, so it stops after PartiallyEnded; Ended still
                // needs every unit gone, last wave or not.
                if(State == EState.Running)
                {
                    timeLeft -= dt;
                    if(timeLeft < 0f)
                    {
                        _state = EState.PartiallyEnded;
                    }
                }
                if(UnitCount == 0)
                {
                    _state = EState.Ended;
                }
            }
        }
	}
	
	public int[] GetUniqueUnitIds()
	{
		List<int> unitIds = new List<int>();
		
		for(int i=0,iMax = objs.Length;i<iMax;++i)
		{
			WaveObject wo = objs[i];
			int unitId = wo.UnitId;
			
			// Ids are kept in first-seen order.
			if(unitIds.Contains(unitId))
			{
				continue;
			}
			
			unitIds.Add(unitId);
		}
		
		return unitIds.ToArray();
	}
	
	public int GetUnitCount()
	{
		// Before Create this is the planned number of entries; after it, the live count.
		return (State == EState.Waiting) ? objs.Length : UnitCount;
	}

	public int GetUnitCount(int unitId)
	{
		int count = 0;
		for(int i=0,iMax = objs.Length;i<iMax;++i)
		{
			if(objs[i].UnitId == unitId)
			{
				count++;
			}
		}
		return count;
	}
	
    private void OnReturned(UnitController controller)
    {
    	// A unit returned to the pool before dying also counts as gone.
    	_unitCount--;
        controller.onReturned -= OnReturned;
		AiControls controls = controller.Controls as AiControls;
		if(controls != null)
		{
			controls.onStateChanged -= OnStateChanged;
		}
    }

	private void OnStateChanged(AiControls controls, AiControls.EState state)
	{
		if(state != AiControls.EState.Dead)
		{
			return;
		}
		// A dead unit is counted out at death, and both handlers are removed so its later return
		// does not decrement again.
		_unitCount--;
        controls.Controller.onReturned -= OnReturned;
		controls.onStateChanged -= OnStateChanged;
    }

	public void MarkAsUserControlled(bool userControlled)
	{
		this.isUserControlled = userControlled;
	}
	
	public void Restart()
	{
		// Time is left as it is here; Create resets it to zero.
		_state = EState.Waiting;
		_unitCount = 0;
		timeLeft = 0f;
	}

	public void PauseWave()
	{
		_state = EState.Paused;
	}
	public void UnPause()
	{
		// Always resumes as Running, whatever state came before the pause.
		_state = EState.Running;
	}
}
