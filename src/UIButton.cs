/*
 * Wraps a Unity Button so every click goes through one handler that checks the nearest parent
 * UIForm's input state, plays a press sound and then calls onClicked with the stored parameters.
 * Awake moves the Button's own interactable flag into isInteractable and leaves the Button always
 * clickable. Because of that, presses on an inactive button still reach the handler and play the
 * inactive sound, but don't call onClicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class UIButton : MonoBehaviour
{
	public Action<object[]> onClicked;

	[SerializeField, HideInInspector]
	protected Button button;
	[SerializeField, Header("Audio")]
	private EAudioClip buttonPressSound = EAudioClip.UIButton;
	[SerializeField]
	private EAudioClip buttonInactivePressSound = EAudioClip.UIButtonInactive;

	private Text textObject;

	/// <summary>
	/// Passed as-is to onClicked, so listeners get a zero-length array until SetParameters is
	/// called.
	/// </summary>
	private object[] parameters = new object[0];

	private bool isInteractable = true;

	public string text
	{
		get { return GetText(); }
		set { SetText (value); }
	}
	public virtual bool interactable
	{
		get { return isInteractable; }
		set { isInteractable = value; } 
	}

	protected virtual void Awake()
	{
		if(button == null)
		{
			button = GetComponent<Button>();
		}

		button.onClick.AddListener(OnClickedButton);

		// Reads the inspector value once, before the next line overwrites it.
		isInteractable = button.interactable;
		button.interactable = true;

		textObject = GetComponent<Text>();
		if(textObject == null)
		{
			textObject = GetComponentInChildren<Text>();
		}
	}

	public void SetParameters(params object[] objs)
	{
		parameters = objs;
	}
		
	private string GetText()
	{
		return (textObject != null) ? textObject.text : string.Empty;
	}

	private void SetText(string str)
	{
		if(textObject != null)
		{
			textObject.text = str;
		}
	}

	public bool EnabledInHierarchy()
	{
		UIForm form = this.GetComponentInRoot<UIForm>();
		if (form != null)
		{
			return form.IsInputEnabled;
		}
		return true;
	}

	public void Click()
	{
		OnClickedButton();
	}

	private void OnClickedButton()
	{
		// When no ancestor has a UIForm, input counts as enabled and the click goes on.
		if(!EnabledInHierarchy())
		{
			return;
		}

		if(UIAudioController.Instance != null)
		{
			if(isInteractable && buttonPressSound != EAudioClip.None)
			{
				UIAudioController.Instance.PlaySfx(buttonPressSound);
			}
			else if(!isInteractable && buttonInactivePressSound != EAudioClip.None)
			{
				UIAudioController.Instance.PlaySfx(buttonInactivePressSound);
			}
		}
		
		if(isInteractable && onClicked != null)
		{
			onClicked(parameters);
		}
	}

	/// <summary>
	/// Walks up from the parent, not this object, and returns the first match, so this is the
	/// nearest ancestor, or null when none has one.
	/// </summary>
	private T GetComponentInRoot<T> () where T : Component
	{
		var parent = transform.parent;
		while (parent != null)
		{
			var comp = parent.GetComponent<T>();
			if (comp != null) return comp;
			
			parent = parent.parent;
		}
		return null;
	}
}
