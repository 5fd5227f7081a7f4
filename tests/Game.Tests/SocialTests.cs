/*
 * Drives the social features end to end through the scene helpers, with EngineLoop stepping frames
 * at fixed time steps. xUnit builds a new instance for each test, so the constructor's Scene.Clear
 * resets state every time. The gift test first opens the gifts form while signed out and expects
 * it to be empty. It then signs in, seeds a gift through GameBackend, and walks through claiming,
 * sending and the friend picker, checking backend gift lists, currency, energy and inventory. The
 * leaderboard test reads one level's entry before and after sign-in and Fetch, and checks the rows
 * that UILeaderboardContent builds from it.
 */
using System.Linq;
using Backend;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Sign-in, the friend picker, sending gifts, claiming a gift received, and the friends' icons on
/// the map; a level's leaderboard, padded with rivals, and merged with the friends' points once
/// signed in.
/// </summary>
public class SocialTests
{
	public SocialTests()
	{
		Scene.Clear();
	}

	[Fact]
	public void SignInPickFriendsSendAndClaimGifts()
	{
		Scene.OpenMap();
		UIFormShopSocialGifts gifts = SocialScene.Gifts;
		// The Gifts button on Forms[3] opens the gifts form; twenty frames of 0.05 s give one
		// second of game time before its contents are read.
		MainScene.Forms[3].transform.Find("Gifts").GetComponent<Button>().onClick.Invoke();
		EngineLoop.Run(20, 0.05F);
		Assert.Empty(gifts.GetComponentsInChildren<UIProductSocialGiftClaim>());
		// While signed out, no claim rows and no GiftReward gifts are expected.
		Assert.Empty(GiftReward.Instance.Gifts);

		// Hiding the form here lets the later click show it again after sign-in.
		gifts.SetVisibility(false);
		EngineLoop.Run(20, 0.05F);

		FacebookLoginHandler.Instance.Login();
		Assert.True(WebBackendHandler.Instance.IsLoggedIn);
		// Login is expected to store player id 1001, the id the seeded gift below is addressed to.
		Assert.Equal(1001L, Prefs.GetFacebookId());
		// Seeds a gift from 2002 for player 1001; the test expects Astrid's claim to be shown
		// first and a claim from Bjorn to appear after that one is taken.
		GameBackend.SendGifts(2002, new[] { 1001L }, 1);
		MainScene.Forms[3].transform.Find("Gifts").GetComponent<Button>().onClick.Invoke();
		EngineLoop.Run(20, 0.05F);
		UIProductSocialGiftClaim claim = gifts.GetComponentInChildren<UIProductSocialGiftClaim>();
		Assert.Equal("ASTRID SENT YOU A GIFT", Scene.TextOf(claim, "Line"));

		gifts.transform.Find("SendGifts").Find("Send").GetComponent<UIButtonBehaviour>().onClick.Invoke();
		EngineLoop.Run(20, 0.05F);
		UIFormFriendsInviter inviter = SocialScene.Inviter;
		Assert.True(inviter.IsVisible);
		UISelectableFriend[] friends = inviter.GetComponentsInChildren<UISelectableFriend>();
		// Only the first two toggles are set, so only Astrid and Bjorn should receive gifts.
		Assert.Equal(new[] { "Astrid", "Bjorn", "Freya" }, friends.Select(f => Scene.TextOf(f, "Name")));
		friends[0].SelectedToggle.isOn = true;
		friends[1].SelectedToggle.isOn = true;
		inviter.transform.Find("Send").GetComponent<UIButtonBehaviour>().onClick.Invoke();
		EngineLoop.Run(20, 0.05F);
		// One gift each for 2001 and 2002 and none for 2003 shows that only the toggled friends
		// are sent a gift.
		Assert.Single(GameBackend.GetGifts(2001));
		Assert.Single(GameBackend.GetGifts(2002));
		Assert.Empty(GameBackend.GetGifts(2003));
		Assert.Equal("Your gifts are on their way!", Scene.TextOf(ShopScene.PleaseWait, "Text"));
		Assert.Contains("SocialGiftSent", Services.AnalyticsService.Events);
		Transform send = gifts.transform.Find("SendGifts");
		Assert.True(send.Find("Time").gameObject.activeSelf);
		// After sending, the send panel shows its countdown, expected to read 23 hours.
		Assert.Equal("23", Scene.TextOf(send.Find("Time"), "Hours"));

		EngineLoop.Run(20, 0.05F);
		claim.transform.Find("Claim").GetComponent<UIButtonBehaviour>().onClick.Invoke();
		// Claiming Astrid's gift is checked at once, without stepping frames: soft currency reads
		// 550 and energy 5.
		Assert.Equal(550, Prefs.GetSoftCurrency());
		Assert.Equal(5, Energy.Instance.Value);
		EngineLoop.Run(60, 0.05F);
		// Unity's overloaded == reports a destroyed component as null, so == is used rather than
		// Assert.Null to see that the claimed row is gone after 60 frames.
		Assert.True(claim == null);
		UIProductSocialGiftClaim bjorn = gifts.GetComponentInChildren<UIProductSocialGiftClaim>();
		Assert.Equal("BJORN SENT YOU A GIFT", Scene.TextOf(bjorn, "Line"));
		bjorn.transform.Find("Claim").GetComponent<UIButtonBehaviour>().onClick.Invoke();
		Assert.Equal(1, Prefs.GetInventoryItem(1));
		// Starting at Success means the assertion below only passes if onCollected really fires
		// with a new value.
		GiftReward.ERespons second = GiftReward.ERespons.Success;
		GiftReward.Instance.onCollected += (respons, id) => second = respons;
		GiftReward.Instance.Collect(1);
		// Collecting gift 1 a second time reports AlreadyCollected and leaves the currency
		// unchanged at 550.
		Assert.Equal(GiftReward.ERespons.AlreadyCollected, second);
		Assert.Equal(550, Prefs.GetSoftCurrency());

		SceneChanger.Instance.ChangeTo(EScene.Main);
		EngineLoop.Run(2, 0.05F);
		// Returning to Main and tapping to start rebuilds the map, where the friends' icons are
		// placed.
		Scene.TapToStart();
		MapPlayerIcon[] icons = Object.FindObjectsOfType<MapPlayerIcon>();
		MapPlayerIcon astrid = icons.Single(i => i.Id == 2001);
		// Friend 2001 is expected on level 1-1 and 2003 on level 1-2, each icon with its picture
		// loaded.
		Assert.Same(MapScene.Root.GetLevel(1, 1), astrid.CurrentLevel);
		Assert.Same(MapScene.Root.GetLevel(1, 2), icons.Single(i => i.Id == 2003).CurrentLevel);
		Assert.True(astrid.HasImage);
	}

	[Fact]
	public void LeaderboardPadsWithRivalsAndMergesTheFriends()
	{
		// Eighty points on 1-1 and an unlocked 1-2 give the player a score on one level and none
		// on the next.
		Prefs.SetLevelPoints(1, 1, 80);
		Prefs.SetLevelUnlocked(1, 2, true);
		Scene.OpenMap();
		Data.LevelInfo level = DataStorage.Worlds.Get(1).Get(1);
		Leaderboard.Entry entry = Leaderboard.Instance.GetEntry(1, 1);
		Assert.Equal(5, entry.Entries.Length);
		// Signed out, the entry holds five scores sorted from high to low: the player's 80 between
		// rival scores, with the player under id 0 and named "You".
		Assert.Equal(new[] { 100, 100, 80, 50, 50 }, entry.Entries.Select(e => e.Points));
		Assert.Equal("You", entry.Entries.Single(e => e.Id == 0).Name);

		UILeaderboardContent content = SocialScene.Leaderboard(MainScene.Forms[2].gameObject);
		content.RefreshLeaderboard(level);
		EngineLoop.Run(1, 0.05F);
		UILeaderboardPlayer[] rows = content.GetComponentsInChildren<UILeaderboardPlayer>();
		// Before sign-in the content builds one row, the player's own, and shows the Lock overlay.
		Assert.Single(rows);
		Assert.Equal("80", Scene.TextOf(rows[0], "Points"));
		Assert.True(content.transform.Find("Lock").gameObject.activeSelf);

		FacebookLoginHandler.Instance.Login();
		Leaderboard.Instance.Fetch(1, 1);
		entry = Leaderboard.Instance.GetEntry(1, 1);
		// After sign-in and Fetch, friends' points are merged in; the ids above 5 give Bjorn, the
		// player and Astrid in sorted order.
		Assert.Equal(new[] { 110, 100, 100, 80, 60 }, entry.Entries.Select(e => e.Points));
		Assert.Equal(new[] { "Bjorn", "You", "Astrid" }, entry.Entries.Where(e => e.Id > 5).Select(e => e.Name));
		content.RefreshLeaderboard(level);
		EngineLoop.Run(10, 0.05F);
		rows = content.GetComponentsInChildren<UILeaderboardPlayer>();
		// Rows are numbered from 1; the test expects Bjorn on top, the player on the third row and
		// the Lock hidden.
		Assert.Equal(new[] { "1", "2", "3" }, rows.Select(r => Scene.TextOf(r, "Position")));
		Assert.Equal("Bjorn", Scene.TextOf(rows[0], "Name"));
		Assert.Equal("You", Scene.TextOf(rows[2], "Name"));
		Assert.False(content.transform.Find("Lock").gameObject.activeSelf);

		Localization.SetLanguage(ELanguage.Dutch);
		// The player's name follows the language, now under id 1001; English is restored so that
		// later text checks still match.
		Assert.Equal("JIJ", Leaderboard.Instance.GetEntry(1, 1).Entries.Single(e => e.Id == 1001).Name);
		Localization.SetLanguage(ELanguage.English);

		Leaderboard.Instance.Fetch(1, 2);
		content.RefreshLeaderboard(DataStorage.Worlds.Get(1).Get(2));
		EngineLoop.Run(10, 0.05F);
		rows = content.GetComponentsInChildren<UILeaderboardPlayer>();
		// On the unplayed level 1-2 the player's row is third, with 0 points and the Player marker
		// shown.
		Assert.Equal(new[] { "3", "You", "0" }, new[] { "Position", "Name", "Points" }.Select(t => Scene.TextOf(rows[2], t)));
		Assert.True(rows[2].transform.Find("Player").gameObject.activeSelf);

		Scene.WinSecondLevel(true);
		// Winning 1-2 is expected to post 125 points for player 1001 to the backend.
		Assert.Equal(125, GameBackend.GetLevelPoints(1, 2, new[] { 1001L }, 5).Single().points);
	}
}
