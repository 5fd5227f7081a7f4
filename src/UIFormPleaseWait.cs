using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message over the other forms: a text, a close button when it may be closed, and a wait
/// indicator while something runs.
/// </summary>
public class UIFormPleaseWait : UIForm
{
	[SerializeField, Header("Message")]
	private Text _text;
	[SerializeField]
	private GameObject _waitIndicator;
	[SerializeField, Header("Buttons")]
	private UIButton _closeButton;

	protected override void Awake()
	{
		base.Awake();
		_closeButton.onClicked += OnCloseClicked;
	}

	public void Show(string text, bool isClosable, bool isWaiting)
	{
		_text.text = text;
		_closeButton.gameObject.SetActive(isClosable);
		_waitIndicator.SetActive(isWaiting);
		SetVisibility(true);
	}

	/// <summary>
	/// Shows the text of the key in the player's language, or the key when it has none.
	/// </summary>
	public void ShowKey(string key, bool isClosable, bool isWaiting = false)
	{
		string text;
		if (!Localization.TryGet(key, out text))
		{
			text = key;
		}
		Show(text, isClosable, isWaiting);
	}

	private void OnCloseClicked(object[] parameters)
	{
		SetVisibility(false);
	}
}
