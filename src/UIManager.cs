using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knows every form, in the order they registered (their render order), and switches the input of
/// all of them at once.
/// </summary>
public class UIManager : MonoSingleton<UIManager>
{
	private readonly List<UIForm> forms = new List<UIForm>();

	/// <summary>
	/// Called by each form when it wakes.
	/// </summary>
	public void AddForm(UIForm form)
	{
		if (!forms.Contains(form))
		{
			forms.Add(form);
		}
	}

	/// <summary>
	/// The first registered form of this type, or null.
	/// </summary>
	public T GetForm<T>() where T : UIForm
	{
		forms.RemoveAll(form => form == null);
		for (int i = 0; i < forms.Count; i++)
		{
			if (forms[i] is T)
			{
				return (T)forms[i];
			}
		}
		return null;
	}

	/// <summary>
	/// True when a visible form that takes part in the order lookup is rendered after (on top of)
	/// the form of this type.
	/// </summary>
	public bool IsRenderedAfter<T>() where T : UIForm
	{
		forms.RemoveAll(form => form == null);
		int index = forms.FindIndex(form => form is T);
		if (index == -1)
		{
			return false;
		}

		for (int i = index + 1; i < forms.Count; i++)
		{
			if (!forms[i].IgnoreOrderLookup && forms[i].IsVisible)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Turns the input of every form off, or back on for the visible ones.
	/// </summary>
	public void SetInputEnabled(bool enabled)
	{
		forms.RemoveAll(form => form == null);
		for (int i = 0; i < forms.Count; i++)
		{
			if (!enabled || forms[i].IsVisible)
			{
				forms[i].SetInputEnabled(enabled);
			}
		}
	}
}
