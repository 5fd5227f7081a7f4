/*
 * Startup loading screen that is shown from launch and used once. Start makes it opaque at zero
 * progress with the localized loading text. Update combines progress in fixed shares and never
 * lets the shown value go down. Set switches between the loading text and a downloading text with
 * a count. When the inherited hide finishes, OnHidden raises onLoadingScreenHidden, destroys the
 * whole parent object and unloads unused assets.
 */
using System;

#region Using Directives

using UnityEngine;
using UnityEngine.UI;

#endregion

//*********************************************************
public class LoadingScreenStart : LoadingScreen {
	//*********************************************************

	public enum EType : byte { Loading, Downloading }

	[SerializeField, Header("Progress")]
	private Text text;
	[SerializeField] private ContentSizeFitter textFitter;
	/// <summary>
	/// Remembers the type passed to the last Set, so the label is resized only when the type
	/// changes.
	/// </summary>
	private EType type = EType.Loading;

	/// <summary>
	/// Running maximum of the computed progress.
	/// </summary>
	private float progressValue = 0;

	[SerializeField, PALocalization, Header("Localization")]
	private string loadingTextKey = string.Empty;
	[SerializeField, PALocalization]
	private string downloadingTextKey = string.Empty;

	/// <summary>
	/// Defaults kept when a localization key is missing.
	/// </summary>
	private string loadingText = "LOADING";
	private string downloadingText = "DOWNLOADING";

	/// <summary> Invoked whenever the Loading Screen gets hidden. </summary>
	public event Action onLoadingScreenHidden = null;

	private static LoadingScreenStart _instance = null;

	//*********************************************************
	private void Awake() {
		//*********************************************************

		if(Instance != null && !Instance.Equals(this)) {
			Destroy(transform.parent.gameObject);
			return;
		}

		_instance = this;
		// An out argument is always assigned by the call, so the default text is restored when
		// TryGet fails.
		if(!Localization.TryGet(loadingTextKey, out loadingText)) loadingText = "LOADING";
		if(!Localization.TryGet(downloadingTextKey, out downloadingText)) downloadingText = "DOWNLOADING";

		DontDestroyOnLoad(this.transform.parent.gameObject);
	}
	//*********************************************************
	private void Start() {
		//*********************************************************

		SetAlpha(1);
		SetProgress(0);
		SetText(loadingText, true);
	}
	//*********************************************************
	private void Update() {
		//*********************************************************

		if(MonoSingleton<SceneChanger>.Instance != null) {
			float value = 0;
			if(MonoSingleton<SceneChanger>.Instance.Current == EScene.Start) {
				// In the Start scene: SceneChanger at 1 and history at 0.5 give 0.35 + 0.15 = 0.5;
				// at most 0.65.
				value = MonoSingleton<SceneChanger>.Instance.Progress * .35f; // SceneChanger progress
				value += MonoSingleton<WebBackendFileHistory>.Instance.Progress * .3f; // History progress
			}
			else {
				// After the Start scene the first 0.65 counts as done, so SceneChanger at 0.5
				// gives 0.825.
				value = .65f + MonoSingleton<SceneChanger>.Instance.Progress * .35f; // Game SceneChanger progress
			}

			// The maximum stops the bar from dropping when SceneChanger's progress restarts in the
			// next scene.
			progressValue = Mathf.Max(progressValue, value);
			SetProgress(progressValue);
		}
		else {
			SetProgress(this.lerpedProgress);
		}
	}

	//*********************************************************
	public void Set(EType type, int value, int total) {
		//*********************************************************

		if(type == EType.Loading) SetText(loadingText, type != this.type);
		else SetText(downloadingText + " (" + value + " / " + total + ")", type != this.type);

		// Stored after the text is set, so the comparison above uses the previous type.
		this.type = type;
	}
	//*********************************************************
	private void SetText(string text, bool refreshSize = false) {
		//*********************************************************

		this.text.text = text;
		if(refreshSize) {
			// The fitter is enabled just long enough to size the label once, then turned off so
			// later text of the same type keeps that width.
			textFitter.enabled = true;
			textFitter.SetLayoutHorizontal();
			textFitter.enabled = false;
		}
	}

	//*********************************************************
	protected override void SetAlpha(float alpha) {
		//*********************************************************

		if(!IsShowing) base.SetAlpha(alpha);
	}

	//*********************************************************
	protected override void OnHidden() {
		//*********************************************************

		base.OnHidden();

		// Listeners run before the screen is destroyed.
		if(onLoadingScreenHidden != null) onLoadingScreenHidden();

		// Clearing the cache makes the Instance getter search again instead of returning the
		// destroyed screen.
		_instance = null;
		Destroy(transform.parent.gameObject);
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Gets the single instance of the LoadingScreenStart in the scene.
	/// </summary>
	public static LoadingScreenStart Instance {
		get {
			// Lazy lookup, used before Awake has set the cached instance.
			if(_instance == null) _instance = FindObjectOfType<LoadingScreenStart>();
			return _instance;
		}
	}
}
