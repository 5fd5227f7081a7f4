/*
 * Shows and hides a text label by running UI modifiers forward or in reverse, replacing color keys
 * in the text with hex codes. When every modifier has stopped, it raises onCompleted with the
 * direction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Narrator : MonoBehaviour
{
	protected virtual void Awake()
	{
		for (int i = 0; i < modifiers.Length; i++)
		{
			// Subscribing once here lets Show and Hide be repeated without adding duplicate
			// handlers.
			modifiers[i].onComplete += this.OnModifierCompleted;
		}
	}

	public void SetText(string text)
	{
		label.text = GetText(text);
	}

	public virtual void Show(string text)
	{
		isReverse = false;
		for (int i = 0; i < modifiers.Length; i++)
		{
			modifiers[i].Go(false, false);
		}
		label.text = GetText(text);
		audioController.Play();
	}

	public virtual void Hide()
	{
		isReverse = true;
		for (int i = 0; i < modifiers.Length; i++)
		{
			modifiers[i].Go(0f, true, false);
		}
	}

	public virtual bool IsPlaying()
	{
		return IsModifiersAnimating(modifiers);
	}

	private string GetText(string text)
	{
		for (int i = 0; i < colors.Length; i++)
		{
			TextColor textColor = colors[i];
			// Only the first key found is replaced, in all its occurrences; any other keys are
			// left as written.
			if (text.Contains(textColor.key))
			{
				// The key becomes '#' plus the RGBA hex, such as #FF0000FF for opaque red.
				return text.Replace(textColor.key, "#" + ColorUtility.ToHtmlStringRGBA(textColor.color));
			}
		}
		return text;
	}

	private static bool IsModifiersAnimating(UIModifier[] modifiers)
	{
		for (int i = 0; i < modifiers.Length; i++)
		{
			if (modifiers[i].IsAnimating)
			{
				return true;
			}
		}
		return false;
	}

	private void OnModifierCompleted(UIModifier modifier)
	{
		// Fires only after the last running modifier finishes, passing true after Hide and false
		// after Show.
		if (!IsModifiersAnimating(modifiers) && onCompleted != null)
		{
			onCompleted(isReverse);
		}
	}

	[Header("Text")]
	[SerializeField]
	private Text label;

	[SerializeField]
	[Header("Audio")]
	private AudioController audioController;

	public Action<bool> onCompleted;

	private bool isReverse;

	[Header("Modifiers")]
	[SerializeField]
	private UIModifier[] modifiers = new UIModifier[0];

	[SerializeField]
	[Header("Text colors")]
	private TextColor[] colors = new TextColor[0];

	[Serializable]
	private class TextColor
	{
		public string key = string.Empty;

		public Color color;
	}
}
