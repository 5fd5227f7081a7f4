/// <summary>
/// The game's sounds; UIAudioController holds a clip for each.
/// </summary>
public enum EAudioClip
{
	None = 0,
	UIButton = 1,
	UIButtonInactive = 2,
	UILogoStart = 3,
	RedBeardLogo = 4,
	MapBoatSailing = 5,
	IAPGoldPurchase = 6,
	GUI_UI_Chest_Opening = 7,
	GUI_UI_Chest_GainRewards = 8,
	MapAmbienceWorld1 = 9,
	MapAmbienceWorld2 = 10
}
