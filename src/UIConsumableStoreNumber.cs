/*
 * Builds a label of the form "prefix amount postfix" once in Awake and plays a set of UI
 * modifiers. Play resets and starts every modifier, then deactivates the GameObject when the
 * modifier with the largest duration plus remaining delay completes. Hide, which disabling also
 * runs, resets them, clears that modifier's callback and deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIConsumableStoreNumber : MonoBehaviour
{
	[Header("Text effects"), SerializeField] private Text text;

	[SerializeField] private string prefix;

	[SerializeField, PALocalization] private string postfixKey;

	private int longestModifierIndex;

	[SerializeField] private int amount = 1;

	[SerializeField] private UIModifier[] modifiers = new UIModifier[0];

	private void Awake()
	{
		float longestTime = 0f;
		for (int i = 0; i < modifiers.Length; i++)
		{
			// Total run time is duration plus remaining delay. The strict comparison keeps the
			// first of equal times; for example, times 1, 2 and 2 pick index 1.
			float time = modifiers[i].Duration + modifiers[i].DelayLeft;
			if (time > longestTime)
			{
				longestModifierIndex = i;
				longestTime = time;
			}
		}
		string postfix = string.Empty;
		// Falls back to the raw key when no localized text exists for it.
		if (!Localization.TryGet(postfixKey, out postfix))
		{
			postfix = postfixKey;
		}
		text.text = string.Format("{0}{1} {2}", prefix, amount.ToString(), postfix);
	}

	private void OnDisable()
	{
		Hide();
	}

	public void Play()
	{
		base.gameObject.SetActive(true);
		for (int i = 0; i < modifiers.Length; i++)
		{
			UIModifier modifier = modifiers[i];
			modifier.Reset();
			modifier.Go();
		}
		// Only the longest-running modifier is watched, so the object turns off after every
		// modifier should have finished.
		modifiers[longestModifierIndex].onComplete += OnComplete;
	}

	private void OnComplete(UIModifier mod)
	{
		mod.onComplete -= OnComplete;
		base.gameObject.SetActive(false);
	}

	public void Hide()
	{
		for (int i = 0; i < modifiers.Length; i++)
		{
			modifiers[i].Reset();
		}
		modifiers[longestModifierIndex].onComplete = null;
		base.gameObject.SetActive(false);
	}
}
