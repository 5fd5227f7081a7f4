/*
 * Shows a narrator character over a background. Show finds the character by key, loads its asset,
 * instantiates it under a pivot, starts its text and runs the background modifier. Hide runs the
 * background modifier with true and asks the narrator to hide. The narrator's reverse completion
 * then unloads everything and hides the form. A button click or Close hides the form once
 * delayInput seconds of real time have passed and it is not animating. With auto-hide, Update also
 * hides it.
 */
using UnityEngine;
using System;

public class UIFormNarrator : UIForm
{
	[Serializable]
	public struct Character
	{
		[SerializeField, Header("Asset")]
		public ENarrator key;
		[PAAsset, SerializeField]
		public int assetId;
	}

	[SerializeField, Header("Available Characters")]
	private Character[] characters = new Character[0];

	[SerializeField, Header("Time")]
	private float delayInput = 1f;

	[SerializeField, Header("Background")]
	private UIImageColorModifier backgroundModifier;

	[Header("Pivot"), SerializeField] private RectTransform pivotTransform;

	[SerializeField, Header("Input")] private UIButton button;

	private Character current;
	private Narrator currentNarrator;
	private GameObject loadedObject;
	private GameObject instantiatedObject;

	private bool isShowing;
	private float showStartTime;
	private bool useAutoHide;
	private float autoHideTime;

	protected override void Awake()
	{
		base.Awake();
		backgroundModifier.Reset(false);
		button.onClicked += OnButtonClicked;
	}

	private void Update()
	{
		// Both limits must pass, so auto-hide acts after the larger of delayInput and
		// autoHideTime; for example, delayInput 1 and autoHideTime 0.5 hide after 1 second. Real
		// time is used, so the time scale does not affect it.
		if (isShowing && useAutoHide && Time.realtimeSinceStartup > showStartTime + delayInput && Time.realtimeSinceStartup > showStartTime + autoHideTime)
		{
			Hide();
		}
	}

	public bool Show(ENarrator key, string text)
	{
		return Show(key, text, false, 0f);
	}

	public bool Show(ENarrator key, string text, bool useAutoHideTime, float autoHideTime)
	{
		// Releases any previous narrator and its subscription first, so a second Show replaces the
		// first.
		Unload();
		// Returns false when the key has no entry in characters, the asset id is unknown, or the
		// asset does not load as a GameObject; a form that was showing then hides.
		if (!TryGet(key, out current))
		{
			Hide();
			return false;
		}
		Data.Asset asset = DataStorage.Assets.Get(current.assetId);
		if (asset == null)
		{
			Hide();
			return false;
		}
		loadedObject = AssetLoader.Get(asset) as GameObject;
		if (loadedObject == null)
		{
			Hide();
			return false;
		}
		instantiatedObject = Instantiate(loadedObject);
		RectTransform narratorTransform = instantiatedObject.GetComponent<RectTransform>();
		// Scale and position are reset after parenting so the narrator sits exactly on the pivot.
		narratorTransform.SetParent(pivotTransform);
		narratorTransform.localScale = Vector3.one;
		narratorTransform.localPosition = Vector3.zero;
		currentNarrator = instantiatedObject.GetComponent<Narrator>();
		currentNarrator.onCompleted += OnNarratorCompleted;
		SetVisibility(true);
		currentNarrator.Show(text);
		isShowing = true;
		backgroundModifier.Reset(false);
		backgroundModifier.Go();
		// Start time is recorded last; Update, clicks and Close measure from it.
		showStartTime = Time.realtimeSinceStartup;
		useAutoHide = useAutoHideTime;
		this.autoHideTime = autoHideTime;
		return true;
	}

	public void Hide()
	{
		backgroundModifier.Go(true);
		// When a narrator exists, its Hide leads to OnNarratorCompleted(true), which unloads and
		// hides the form.
		if (currentNarrator != null)
		{
			currentNarrator.Hide();
		}
		else if (IsVisible)
		{
			// With no narrator there is no completion to wait for.
			SetVisibility(false);
		}
		isShowing = false;
	}

	public bool TryGet(ENarrator key, out Character character)
	{
		// The first entry with a matching key wins when keys repeat.
		for (int i = 0; i < characters.Length; i++)
		{
			if (characters[i].key == key)
			{
				character = characters[i];
				return true;
			}
		}
		character = default(Character);
		return false;
	}

	private void Unload()
	{
		if (loadedObject != null)
		{
			AssetLoader.Unload(loadedObject);
		}
		if (instantiatedObject != null)
		{
			Destroy(instantiatedObject);
		}
		if (currentNarrator != null)
		{
			currentNarrator.onCompleted -= OnNarratorCompleted;
		}
		loadedObject = null;
		instantiatedObject = null;
		currentNarrator = null;
	}

	private void OnButtonClicked(params object[] objs)
	{
		// Clicks within delayInput of Show or during an animation are ignored.
		if (isShowing && Time.realtimeSinceStartup > showStartTime + delayInput && !IsAnimating())
		{
			Hide();
		}
	}

	private void OnNarratorCompleted(bool isReverse)
	{
		// A forward completion leaves the narrator shown; only the reverse one tears it down.
		if (isReverse)
		{
			Unload();
			SetVisibility(false);
		}
	}

	public override void Close()
	{
		if (isShowing && Time.realtimeSinceStartup > showStartTime + delayInput && !IsAnimating())
		{
			Hide();
		}
	}
}
