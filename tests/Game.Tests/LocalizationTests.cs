/*
 * Checks that Localization picks a language from the saved pref first and the device's second, and
 * falls back to English for an unlisted one. It also checks cycling through the usable languages,
 * lookups that fall back to defaults, and that live localized text and bend text follow a switch.
 * The constructor clears state, sets the device to English and loads, so each test starts in
 * English. Two languages are usable: English and Dutch.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The languages load, switch, and texts on screen follow.
/// </summary>
public class LocalizationTests
{
	public LocalizationTests()
	{
		Scene.Clear();
		// The device language must be set before Load, which reads it, as the second test shows.
		Application.systemLanguage = SystemLanguage.English;
		Localization.Load();
	}

	[Fact]
	public void LanguagesLoadSwitchAndTextsFollow()
	{
		// The object is built inactive and its key is set before activation, so on activation the
		// label already shows the English text.
		GameObject go = new GameObject("Title", typeof(RectTransform));
		go.SetActive(false);
		Text label = go.AddComponent<Text>();
		Loader.Set(go.AddComponent<UILocalizedText>(), "_key", "TAP_TO_START");
		go.SetActive(true);
		Assert.Equal("Tap to start", label.text);

		// Switching to Dutch updates the live label and saves Dutch to prefs.
		Localization.SetNextLanguage();
		Assert.Equal(ELanguage.Dutch, Localization.CurrentLanguage);
		Assert.Equal("TIK OM TE BEGINNEN", label.text);
		Assert.Equal(ELanguage.Dutch, Prefs.GetLanguage());

		Localization.SetPreviousLanguage();
		Assert.Equal(ELanguage.English, Localization.CurrentLanguage);
		Assert.Equal("Tap to start", label.text);

		// With two usable languages, next and previous move between English and Dutch.
		Assert.Equal(2, Localization.GetUsableLanguages().Length);
	}

	[Fact]
	public void TheSavedLanguageComesBeforeTheDevicesAndAnUnlistedOneFallsBack()
	{
		Assert.Equal(ELanguage.English, Prefs.GetLanguage());
		// Clear wipes the saved language, so the Dutch device language is chosen.
		Scene.Clear();
		Application.systemLanguage = SystemLanguage.Dutch;
		Localization.Load();
		Assert.Equal(ELanguage.Dutch, Localization.CurrentLanguage);

		// A saved language beats the Dutch device language.
		Prefs.SetLanguage(ELanguage.English);
		Localization.Load();
		Assert.Equal(ELanguage.English, Localization.CurrentLanguage);

		Scene.Clear();
		// German is not usable, so Load falls back to English.
		Application.systemLanguage = SystemLanguage.German;
		Localization.Load();
		Assert.Equal(ELanguage.English, Localization.CurrentLanguage);
	}

	[Fact]
	public void UnusedAndMissingLanguagesAreNotChosen()
	{
		// Unusable or absent languages are refused with false, and the current language stays
		// English.
		Assert.False(Localization.SetLanguage((ELanguage)SystemLanguage.German));
		Assert.False(Localization.SetLanguage((ELanguage)SystemLanguage.French));
		Assert.Equal(ELanguage.English, Localization.CurrentLanguage);

		// Two steps forward over two languages land back on English.
		Localization.SetNextLanguage();
		Localization.SetNextLanguage();
		Assert.Equal(ELanguage.English, Localization.CurrentLanguage);
	}

	[Fact]
	public void LookUpsFallBackToDefaultsAndOtherLanguages()
	{
		string value;
		// A missing key returns false and hands back the given default.
		Assert.False(Localization.TryGet("NO_SUCH_KEY", out value, "fallback"));
		Assert.Equal("fallback", value);

		Localization.SetLanguage(ELanguage.Dutch);
		// Dutch lacks this key: the call returns false, yet the value is "FREEZE", not the passed
		// default.
		Assert.False(Localization.TryGet("CONSUMABLE_FREEZE", out value, "Freeze"));
		Assert.Equal("FREEZE", value);
		Localization.TryGet("CONSUMABLE_BOMB", out value, string.Empty, false);
		Assert.Equal("Bom", value);

		Assert.True(Localization.TryGetInLanguage("LOADING", out value, ELanguage.English));
		Assert.Equal("Loading", value);
		// A miss in one named language gives false and an empty string.
		Assert.False(Localization.TryGetInLanguage("CONSUMABLE_FREEZE", out value, ELanguage.Dutch));
		Assert.Equal(string.Empty, value);
	}

	[Fact]
	public void BendTextFollowsTheLanguage()
	{
		// The bend label and key are set while inactive; activation shows the English title.
		GameObject go = new GameObject("Sign");
		go.SetActive(false);
		TextMeshBend bend = go.AddComponent<TextMeshBend>();
		LocalizedBendText text = go.AddComponent<LocalizedBendText>();
		Loader.Set(text, "_label", bend);
		Loader.Set(text, "_key", "WORLD_1_TITLE");
		go.SetActive(true);
		Assert.Equal("Viking Shores", bend.Text);

		Localization.SetLanguage(ELanguage.Dutch);
		Assert.Equal("VIKINGKUST", bend.Text);

		// Once destroyed, the component no longer follows switches, so the bend keeps the Dutch
		// text.
		Object.DestroyImmediate(go);
		Localization.SetLanguage(ELanguage.English);
		Assert.Equal("VIKINGKUST", bend.Text);
	}
}
