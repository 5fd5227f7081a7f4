/*
 * Drives a UIModifier from a value: at 1 or more it starts an idle animation, and at 0 or less it
 * resets a running one.
 */
using UnityEngine;

public class UIContinueText : MonoBehaviour
{
	[SerializeField, Header("Properties")]
	private UIModifier textModifier = null;

	public void DoUpdate (float value)
	{
		if(value >= 1.0f)
		{
			if(textModifier.IsAnimating == false)
			{
				Show();
			}
		}
		else if(value <= 0.0f)
		{
			if(textModifier.IsAnimating)
			{
				Hide();
			}
		}
	}

	public void Show()
	{
		textModifier.Go(false, false);
	}

	public void Hide()
	{
		textModifier.Reset(false);
	}
}
