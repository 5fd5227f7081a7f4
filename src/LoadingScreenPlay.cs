/*
 * Persistent in-game loading screen with two layouts. The parameterless Show enables the simple
 * loader. Show(levelInfo, level) fills the play loader before fading in: world title, level
 * number, objectives, a sorted row of unit icons without repeats, and the leaderboard. Each frame,
 * Update moves progress toward the SceneChanger's progress; in the Game scene it blends
 * SceneChanger and LevelController progress half and half. Awake keeps a single instance,
 * destroying the parent of any duplicate. OnHidden removes the spawned icons and clears the
 * leaderboard so the next Show starts empty.
 */
using System;
using System.Collections;

#region Using Directives

using Data;

using UnityEngine;
using UnityEngine.UI;

#endregion

//*********************************************************
public class LoadingScreenPlay : LoadingScreen {
	//*********************************************************

	[Header("Loaders"), SerializeField] private GameObject playLoader = null;
	[SerializeField] private GameObject simpleLoader = null;

	[Header("Text elements"), SerializeField] private Text levelNumber;
	[SerializeField] private Text levelName;

	[Header("Play Group"), SerializeField] private CanvasGroup backgroundGroup = default(CanvasGroup);

	[Header("Objectives"), SerializeField]
	private UILargeObjective[] objectives = new UILargeObjective[3];

	[Header("Units"), SerializeField] private ScrollRect unitScrollRect = default(ScrollRect);
	[SerializeField] private RectTransform unitContentTransform = default(RectTransform);
	[SerializeField] private RectTransform unitPrefab = default(RectTransform);
	[SerializeField] private SpriteAtlas unitAtlas = default(SpriteAtlas);

	[SerializeField] private RectTransform unitContent = default(RectTransform);

	[Header("Leaderboards"), SerializeField] private UILeaderboardContent leaderboardContent = default(UILeaderboardContent);

	/// <summary>
	/// Holds the icons created by the last Show; OnHidden destroys them and resets this to an empty
	/// array.
	/// </summary>
	private Image[] unitImages = new Image[0];

	[SerializeField, Header("Simple Progress")]
	private Image simpleProgress = default(Image);
	[SerializeField] private UIRawImageFitter simpleFitter = default(UIRawImageFitter);

	//*********************************************************
	private void Awake() {
		//*********************************************************

		if(Instance != null && !Instance.Equals(this)) {
			// The screen lives under a parent object that survives scene loads, so a duplicate
			// removes that whole parent.
			Destroy(this.transform.parent.gameObject);
			return;
		}

		_instance = this;
		DontDestroyOnLoad(this.transform.parent.gameObject);

		// Starts hidden; IsShowing is still false here, so SetAlpha takes the base path and sets
		// the main group to 0 with the background at 1.
		gameObject.SetActive(false);
		SetAlpha(0);
	}

	//*********************************************************
	private void Update() {
		//*********************************************************

		if(MonoSingleton<SceneChanger>.Instance != null) {
			float value = MonoSingleton<SceneChanger>.Instance.Progress;

			// Only SceneChanger progress is displayed for the first scene
			if(MonoSingleton<SceneChanger>.Instance.Current != EScene.Game) {
				// MoveTowards with deltaTime as the limit moves the bar at most one unit per
				// second, so going from 0 to 1 takes at least a second.
				SetProgress(Mathf.MoveTowards(this.lerpedProgress, value, Time.deltaTime));
			}
			else {
				// For example, SceneChanger at 1.0 and LevelController at 0.4 give 0.5 + 0.2 =
				// 0.7.
				value *= .5f;
				if(MonoSingleton<LevelController>.Instance != null) value += MonoSingleton<LevelController>.Instance.Progress * .5f;

				SetProgress(Mathf.MoveTowards(this.lerpedProgress, value, Time.deltaTime));
			}
		}
		else {
			// Re-applies the current value so the flame and both bars stay in sync even without a
			// SceneChanger.
			SetProgress(this.lerpedProgress);
		}
	}

	//*********************************************************
	public override void Show() {
		//*********************************************************

		playLoader.SetActive(false);
		// The simple layout shows only the progress bars, without level details.
		simpleLoader.SetActive(true);

		base.Show();
	}
	//*********************************************************
	public void Show(LevelInfo levelInfo, Level level) {
		//*********************************************************

		playLoader.SetActive(true);
		simpleLoader.SetActive(false);

		// Set world
		World world = DataStorage.Worlds.Get(levelInfo.WorldId);

		levelName.text = world.Title;
		levelNumber.text = levelInfo.GetAbsoluteLevelNumber().ToString();

		// Set objectives
		for(int i = 0; i < objectives.Length; ++i) {
			UILargeObjective largeObjective = objectives[i];
			// Slots beyond the level's objective count are hidden, and so is a slot whose id is
			// not found in DataStorage.
			if(i < levelInfo.ObjectiveInfo.Length) {
				ObjectiveInfo info = levelInfo.ObjectiveInfo[i];
				Objective objective = DataStorage.Objectives.Get(info.Id);
				largeObjective.SetVisibility(objective != null);
				if(objective != null) {
					// Setup runs on the result of Clone, not on the stored objective that
					// DataStorage returned.
					Objective clone = (Objective) objective.Clone();
					clone.Setup(levelInfo.WorldId, levelInfo.Id, i, info);
					largeObjective.Set(clone, info);
					largeObjective.SetVisibility(true);
				}
			}
			else {
				largeObjective.SetVisibility(false);
			}
		}

		// Units
		int[] uniqueUnits = level.GetUniqueUnits(levelInfo.Waves);
		// Sorts ascending by IconSortingOrder; Array.Sort is not stable, so units with equal
		// orders may appear in any order.
		Array.Sort(uniqueUnits, (id0, id1) => {
			return DataStorage.Units.Get(id0).IconSortingOrder.CompareTo(DataStorage.Units.Get(id1).IconSortingOrder);
		});

		// Keeps only the first occurrence of each icon name, so different units sharing an icon
		// get one image, in sorted order.
		System.Collections.ArrayList iconNames = new System.Collections.ArrayList(uniqueUnits.Length);
		for(int i = 0; i < uniqueUnits.Length; ++i) {
			Unit unit = DataStorage.Units.Get(uniqueUnits[i]);
			if(!iconNames.Contains(unit.IconName)) iconNames.Add(unit.IconName);
		}

		unitImages = new Image[iconNames.Count];
		for(int i = 0; i < unitImages.Length; ++i) {
			Sprite sprite = unitAtlas.GetSprite((string) iconNames[i]);
			// Falls back to the atlas sprite named Unknown when the icon name has no sprite.
			if(sprite == null) sprite = unitAtlas.GetSprite("Unknown");

			RectTransform unit = Instantiate(unitPrefab);
			// SetParent keeps the world transform by default, so the next line resets localScale
			// to undo the parent's scaling.
			unit.SetParent(unitContentTransform);
			unit.localScale = Vector3.one;

			Image img = unit.GetComponent<Image>();
			img.sprite = sprite;
			unitImages[i] = img;
		}

		leaderboardContent.RefreshLeaderboard(levelInfo);

		// The play loader is already active when base.Show runs, so the fade-in takes the SetAlpha
		// branch that fades only the background.
		base.Show();
	}

	//*********************************************************
	/// <summary>
	/// Sets the new position of the scrollView
	/// </summary>
	public void SetEnemyScrollPosition(Vector2 normalizedPosition) {
		//*********************************************************

		unitScrollRect.normalizedPosition = normalizedPosition;
		// Disabling the ScrollRect freezes it at the set position so dragging or inertia cannot
		// move it.
		unitScrollRect.enabled = false;
	}
	//*********************************************************
	public void SetContentSize(Vector2 contentSize) {
		//*********************************************************

		unitContent.sizeDelta = contentSize;
	}

	//*********************************************************
	protected override void SetAlpha(float alpha) {
		//*********************************************************

		if(playLoader.activeSelf && IsShowing) {
			group.alpha = 1;
			backgroundGroup.alpha = alpha;
			return;
		}

		backgroundGroup.alpha = 1;

		base.SetAlpha(alpha);
	}
	//*********************************************************
	protected override void SetProgress(float progress) {
		//*********************************************************

		base.SetProgress(progress);

		Vector2 size = simpleProgress.rectTransform.sizeDelta;
		// The simple bar uses the same progressSize.x width as the base bar.
		simpleProgress.rectTransform.sizeDelta = new Vector2(progressSize.x * progress, size.y);
		simpleFitter.Set(progress);
	}
	//*********************************************************
	protected override void OnHidden() {
		//*********************************************************

		base.OnHidden();
		for(int i = 0; i < unitImages.Length; ++i) {
			// Destroy takes effect at the end of the frame, but the array is replaced right away,
			// so nothing refers to these icons afterwards.
			Destroy(unitImages[i].gameObject);
		}
		unitImages = new Image[0];

		leaderboardContent.ClearLeaderboard();
	}

	private static LoadingScreenPlay _instance = null;
	public static LoadingScreenPlay Instance {
		get {
			// Lazy lookup used before Awake has run; FindObjectOfType only finds active objects,
			// so later calls rely on the value cached by Awake.
			if(_instance == null) _instance = FindObjectOfType<LoadingScreenPlay>();
			return _instance;
		}
	}
}
