using Data;
using UnityEngine;

/// <summary>
/// The HUD of a level. When the level has loaded it sets up the goals' counters and signs, the
/// point bar, the consumable orbs, the pause menu and the panel of the level's game mode, and
/// runs the countdown that sets play going. Its pause button pauses play and opens the pause menu.
/// </summary>
public class UIFormGame : UIForm
{
	#region Fields
	[SerializeField, Header("Objectives")]
	private UIGameObjective[] _objectives = new UIGameObjective[0];
	[SerializeField]
	private UIObjective[] _signs = new UIObjective[0];
	[SerializeField, Header("Points")]
	private UIPointBar _pointBar;
	[SerializeField, Header("Consumables")]
	private UIOrb[] _orbs = new UIOrb[0];
	[SerializeField]
	private float _orbDelay = 0.1F;
	[SerializeField, Header("Buttons")]
	private UIButton _pauseButton;

	private GMCTargets targets;
	#endregion


	#region Methods
	protected override void Awake()
	{
		base.Awake();
		LevelController levelController = MonoSingleton<LevelController>.Instance;
		levelController.onLevelLoaded += OnLevelLoaded;
		levelController.onLevelRestarted += OnLevelRestarted;
		_pauseButton.onClicked += OnPauseClicked;
	}

	private void Update()
	{
		for (int i = 0; i < _signs.Length; i++)
		{
			_signs[i].DoUpdate(Time.deltaTime);
			if (_signs[i].IsReadyToHide)
			{
				_signs[i].Hide();
			}
		}
	}

	private void OnLevelLoaded()
	{
		UIManager manager = MonoSingleton<UIManager>.Instance;
		LevelInfo info = MonoSingleton<LevelController>.Instance.CurrentInfo;
		Objective[] objectives = info.Objectives;
		SetVisibility(true);
		for (int i = 0; i < _objectives.Length; i++)
		{
			_objectives[i].gameObject.SetActive(i < objectives.Length);
			if (i < objectives.Length)
			{
				_objectives[i].Setup(objectives[i]);
			}
		}
		for (int i = 0; i < _signs.Length && i < objectives.Length; i++)
		{
			_signs[i].Setup(i, objectives[i]);
		}
		_pointBar.Setup(objectives);

		for (int i = 0; i < _orbs.Length; i++)
		{
			_orbs[i].SetConsumable(DataStorage.Consumables.Get(_orbs[i].ConsumableId));
			_orbs[i].Show(i * _orbDelay);
		}

		manager.GetForm<UIFormPause>().Setup(objectives);
		if (info.GameMode is GMTarget)
		{
			targets = new GameObject("GMCTargets").AddComponent<GMCTargets>();
		}
		else if (info.GameMode is GMUnitDrag)
		{
			manager.GetForm<UIFormGMDragUnit>().onDrag += OnUnitDragged;
		}
		SetupGameMode(info.GameMode, manager);
		manager.GetForm<UIFormCountdown>().SetVisibility(true);
	}

	/// <summary>
	/// Shows the panel of a target level's throws, or of a unit-drag level's units, with the
	/// mode's counts.
	/// </summary>
	private void SetupGameMode(GameMode mode, UIManager manager)
	{
		if (mode is GMTarget)
		{
			targets.Setup((GMTarget)mode);
			UIFormGMTargets form = manager.GetForm<UIFormGMTargets>();
			form.Setup(targets);
			form.SetVisibility(true);
		}
		else if (mode is GMUnitDrag)
		{
			UIFormGMDragUnit form = manager.GetForm<UIFormGMDragUnit>();
			form.Setup(((GMUnitDrag)mode).Units);
			form.SetVisibility(true);
		}
	}

	/// <summary>
	/// A unit dropped on the lanes takes its place in the lane nearest the drop.
	/// </summary>
	private void OnUnitDragged(UIDraggableUnit.EDrag state, int unitId, Vector2 position)
	{
		if (state != UIDraggableUnit.EDrag.End)
		{
			return;
		}

		Level level = MonoSingleton<LevelController>.Instance.CurrentLevel;
		Vector3 point = Camera.main.ScreenToWorldPoint(position);
		int lane = Mathf.Clamp(Mathf.RoundToInt((point.y - level.LaneYStartPosition) / level.LaneYDistance), 0, level.LaneCount - 1);
		UnitController unit = (UnitController)Pool.Get(1024 + unitId);
		unit.transform.position = new Vector3(point.x, level.LaneYStartPosition + lane * level.LaneYDistance, 0F);
		unit.OnPoolUsed();

		UIDraggableUnit button = MonoSingleton<UIManager>.Instance.GetForm<UIFormGMDragUnit>().GetButton(unitId);
		button.SetValue(button.Count - 1);
	}

	private void OnLevelRestarted()
	{
		for (int i = 0; i < _objectives.Length; i++)
		{
			_objectives[i].Clear();
		}
		for (int i = 0; i < _signs.Length; i++)
		{
			_signs[i].Reset();
		}
		SetupGameMode(MonoSingleton<LevelController>.Instance.CurrentInfo.GameMode, MonoSingleton<UIManager>.Instance);
		SetVisibility(true);
	}

	private void OnPauseClicked(object[] parameters)
	{
		MonoSingleton<LevelController>.Instance.SetPlayState(EPlayState.Paused);
		SetVisibility(false);
		MonoSingleton<UIManager>.Instance.GetForm<UIFormPause>().SetVisibility(true);
	}
	#endregion
}
