/*
 * Runs one game-services button. It shows login text until the player is authenticated and
 * achievements text afterwards, and a click either starts login or opens achievements. Awake
 * retries login when Prefs records an earlier login, then hooks the button, the authentication
 * event and language changes. Each authentication result refreshes the text and, on failure, may
 * show an error.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameServicesContent : MonoBehaviour
{
	[System.Serializable]
	private class GameServiceUI
	{
		public Image icon = null;

		[PALocalization]
		public string loginText;
		[PALocalization]
		public string achievementsText;
	}

	[SerializeField, Header("Button")]
	private UIButtonBehaviour contentInteraction = null;

	[SerializeField, Header("Content")]
	private GameServiceUI googlePlayGamesUI = null;
	[SerializeField]
	private GameServiceUI gameCenterUI = null;

	[SerializeField, Header("UI elements")]
	private Text gameServiceText = null;

	[SerializeField, PALocalization, Header("Messages")]
	private string authenticationErrorKey;

	private GameServiceUI currentUI = null;

	private void Awake()
	{
		gameCenterUI.icon.enabled = false;
		googlePlayGamesUI.icon.enabled = false;
        
		// Only the Google Play Games set is chosen here, so its icon and text keys are the ones
		// used.
		currentUI = googlePlayGamesUI;
		bool wasLoginToGSSet = Prefs.GetIsLoggedInToGameService();
		if (wasLoginToGSSet)
		{
			if (GameServices.IsPlayerAuthenticated == false)
			{
				GameServices.Login();
			}
		}

		// Set UI
		SetButtonText();
		currentUI.icon.enabled = true;

		contentInteraction.onClicked += OnClicked;

		GameServices.onAuthenticated += OnAuthenticatedChanged;
		Localization.AddListener(OnLanguageUpdated);
	}

	private void OnDestroy()
	{
		GameServices.onAuthenticated -= OnAuthenticatedChanged;
		Localization.RemoveListener(OnLanguageUpdated);
	}

	private void SetButtonText()
	{
		if (gameServiceText == null) return;

		string textKey = GameServices.IsPlayerAuthenticated ? currentUI.achievementsText : currentUI.loginText;
		string gsText;

		// A missing translation falls back to showing the key itself.
		if (!Localization.TryGet(textKey, out gsText))
		{
			gsText = textKey;
		}

		gameServiceText.text = gsText;
	}

	private void OnClicked(params object[] objs)
	{
		if (!GameServices.IsPlayerAuthenticated)
		{
			GameServices.Login();
		}
		else
		{
			GameServices.ShowAchievements();
		}
	}

	private void OnAuthenticatedChanged(bool success, string message)
	{
		if (success)
		{
			// Achievements are fetched after each successful authentication; the label switch
			// happens in SetButtonText below.
			GameServices.GetAchievements();
		}
		else
		{
			UIFormSettings settingsForm = MonoSingleton<UIManager>.Instance.GetForm<UIFormSettings>();            
			UIFormAchievements achievementsForm = MonoSingleton<UIManager>.Instance.GetForm<UIFormAchievements>();

			// A failed login is reported only while the settings or achievements form is visible,
			// and returning here also skips the text refresh at the end.
			if (!settingsForm.IsVisible && !achievementsForm.IsVisible)
				return;

			string text;
			if (!Localization.TryGet(authenticationErrorKey, out text))
			{
				text = authenticationErrorKey;
			}

			UIFormPleaseWait waitForm = MonoSingleton<UIManager>.Instance.GetForm<UIFormPleaseWait>();

			if (waitForm != null)
			{
				waitForm.Show(text, true, false);
			}
		}
		
		SetButtonText();
	}

	private void OnLanguageUpdated()
	{
		SetButtonText();
	}
}
