using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A unit in a level: its body (animator, sorting, skeleton) and the control component that its
/// data names. Waves take units from their pools and the units go back when they are done.
/// </summary>
public class UnitController : MonoBehaviour, IPoolable
{
	#region Fields
	public Action<UnitController> onReturned;

	[SerializeField, HideInInspector]
	private Data.Unit _unit;
	[SerializeField, HideInInspector]
	private Controls _controls;
	[SerializeField, HideInInspector]
	private UnitAnimator _animator;
	[SerializeField, HideInInspector]
	private GameObject _weaponPrefab;

	private bool isLoading = true;
	private float unchangeableTimeScale = 1F;
	#endregion


	#region Properties
	public Data.Unit Unit { get { return _unit; } }
	public Controls Controls { get { return _controls; } }
	public UnitAnimator Animator { get { return _animator; } }
	public bool IsLoading { get { return isLoading; } }

	/// <summary>
	/// The weapon that the unit throws, loaded with it; null for a unit without one.
	/// </summary>
	public GameObject WeaponPrefab { get { return _weaponPrefab; } }

	/// <summary>
	/// The wave's time scale for this unit, which the game's time scale multiplies.
	/// </summary>
	public float TimeScale { get { return unchangeableTimeScale; } }
	#endregion


	#region Methods
	/// <summary>
	/// Builds the body and adds the unit's control component; a unit with equipment loads its
	/// first item's asset, its weapon.
	/// </summary>
	public IEnumerator Setup(Data.Unit unit)
	{
		isLoading = true;
		_unit = unit;
		gameObject.name = unit.IconName;

		GameObject body = new GameObject("Body");
		body.transform.SetParent(transform, false);
		_animator = body.AddComponent<UnitAnimator>();
		body.AddComponent<ZSorting>();
		body.AddComponent<SpriteRenderer>();
		body.AddComponent<SkeletonAnimation>();
		body.AddComponent<SpineSpriteAttacher>();

		if (unit.Equipment.Length > 0)
		{
			Data.Equipment weapon = DataStorage.Equipment.Get(unit.Equipment[0]);
			AsyncAssetRequest request = AssetLoader.GetAsync(DataStorage.Assets.Get(weapon.AssetId));
			while (!request.IsDone())
			{
				yield return null;
			}
			_weaponPrefab = request.Object as GameObject;
		}

		_controls = (Controls)gameObject.AddComponent(Type.GetType(unit.Behaviour.ComponentName));
		_controls.Setup(this);
		isLoading = false;
		yield return null;
	}

	public void SetUnchangeableTimeScale(float timeScale)
	{
		unchangeableTimeScale = timeScale;
	}

	/// <summary>
	/// Handed out by its pool: it takes the level's play state and starts afresh.
	/// </summary>
	public void OnPoolUsed()
	{
		if (MonoSingleton<LevelController>.Instance != null)
		{
			_controls.SetPlayState(MonoSingleton<LevelController>.Instance.PlayState, ELocked.None);
		}
		_controls.ResetState();
	}

	/// <summary>
	/// Hides the unit and gives it back to its pool.
	/// </summary>
	public void Return()
	{
		gameObject.SetActive(false);
		if (onReturned != null)
		{
			onReturned(this);
		}
	}
	#endregion
}
