/*
 * Two xUnit tests drive the game by stepping frames with EngineLoop.Run and RunUntil, then find
 * objects by their names in the scene and check their text and state. The first plays a level and
 * presses an orb to earn power kills. It then returns to the main menu, claims achievement
 * rewards, unlocks equipment by logging in and signs into game services. The second sends pause,
 * resume and quit to the application and reads the notifications recorded in
 * EtceteraAndroid.Scheduled.
 */
using System;
using System.Linq;
using Prime31;
using Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Achievements rise with a game's power kills and with equipment unlocks, notify, and are
/// claimed; the game services sign in and show them. Local notifications are scheduled when the
/// application pauses or quits, and cancelled when it resumes.
/// </summary>
public class AchievementTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so the scene is cleared before every test.
	/// </summary>
	public AchievementTests()
	{
		Scene.Clear();
	}

	[Fact]
	public void PowerKillsAndUnlocksCompleteAchievementsThatAreClaimedOnce()
	{
		Prefs.AddInventoryItem(1, 2);
		Scene.PlayLevel(1, 1);
		Data.Achievement fire = AchievementManager.Instance.Achievements[0];
		// The orb is pressed only once two AI opponents exist, so one press gives 2 kills, enough
		// for the first reward.
		Assert.True(EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectsOfType<AiControls>().Length == 2, 0.05F, 100));
		UIOrb orb = GameScene.Hud.transform.Find("Orb1").GetComponent<UIOrb>();
		orb.Press();
		Assert.Equal(2u, fire.CurrentValue);
		Assert.True(fire.HasRewardWaiting);
		EngineLoop.Run(2, 0.05F);
		UIFormAchievementNotification notification = UnityEngine.Object.FindObjectOfType<UIFormAchievementNotification>();
		Assert.Equal("Fire Starter", Scene.TextOf(notification, "Title"));
		Assert.Equal("Defeat 2 enemies with fire", Scene.TextOf(notification, "Description"));
		// Three more opponents are awaited before the second press, so the kills reach 2 + 3 = 5
		// in both the statistics and the achievement.
		Assert.True(EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectsOfType<AiControls>().Length == 3, 0.05F, 400));
		orb.Press();
		Assert.Equal(5, Game.Instance.Statistics.PowerFireKills.Value);
		Assert.Equal(5u, fire.CurrentValue);

		Game.Instance.EndGame(false);
		SceneChanger.Instance.ChangeTo(EScene.Main);
		// Two frames let the scene change happen before the main menu's forms are used.
		EngineLoop.Run(2, 0.05F);

		UIFormAchievements form = AchievementScene.Achievements;
		MainScene.Forms[3].transform.Find("Achievements").GetComponent<Button>().onClick.Invoke();
		EngineLoop.Run(10, 0.05F);
		Transform row = form.transform.Find("Achievement1");
		Assert.True(row.Find("Claim").gameObject.activeSelf);
		Assert.Equal("100", Scene.TextOf(row.Find("Reward"), "Amount"));
		int coins = Prefs.GetSoftCurrency();
		UIButtonBehaviour claim = row.Find("Claim").Find("Button").GetComponent<UIButtonBehaviour>();
		claim.onClick.Invoke();
		Assert.Equal(coins + 100, Prefs.GetSoftCurrency());
		Assert.True(row.Find("Star1").GetComponent<Image>().enabled);
		Assert.Equal(1u, fire.CurrentLevel);
		// A claim spawns UICoin objects, and none are left once the row stops animating.
		Assert.True(UnityEngine.Object.FindObjectsOfType<UICoin>().Length > 0);
		Assert.True(EngineLoop.RunUntil(() => !row.GetComponent<UIAchievement>().IsAnimating, 0.05F, 100));
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<UICoin>());
		Transform weapons = form.transform.Find("Achievement2");
		Assert.Equal("0/1", Scene.TextOf(weapons.Find("Progress"), "Text"));

		form.SetVisibility(false);
		EngineLoop.Run(10, 0.05F);
		// The login unlocks equipment 3, which completes the Armourer achievement and shows its
		// notification while the form is hidden.
		FacebookLoginHandler.Instance.Login();
		Assert.True(DataStorage.Equipment.Get(3).IsUnlocked);
		Assert.True(EngineLoop.RunUntil(() => Scene.TextOf(AchievementScene.Notification, "Title") == "Armourer", 0.05F, 60));
		MainScene.Forms[3].transform.Find("Achievements").GetComponent<Button>().onClick.Invoke();
		EngineLoop.Run(10, 0.05F);
		Assert.True(row.Find("Claim").gameObject.activeSelf);
		Assert.True(weapons.Find("Claim").gameObject.activeSelf);
		// The second claim on the same row brings the total to 300 above the start. Setting the
		// button interactable again and clicking pays nothing more, so a repeat claim is refused
		// by more than the button state.
		claim.onClick.Invoke();
		Assert.Equal(coins + 300, Prefs.GetSoftCurrency());
		claim.interactable = true;
		claim.onClick.Invoke();
		Assert.Equal(coins + 300, Prefs.GetSoftCurrency());

		Transform services = form.transform.Find("GameServices");
		Assert.Equal("Sign in", Scene.TextOf(services, "Text"));
		// The first press signs in and reports progress 1 for achievement "1"; the second shows
		// the achievements screen.
		services.Find("Button").GetComponent<UIButtonBehaviour>().onClick.Invoke();
		Assert.True(GameServices.IsPlayerAuthenticated);
		Assert.Equal("Achievements", Scene.TextOf(services, "Text"));
		Assert.Equal(1F, GameServicesPlatform.Progress["1"], 3);
		services.Find("Button").GetComponent<UIButtonBehaviour>().onClick.Invoke();
		Assert.Equal(1, GameServicesPlatform.AchievementScreensShown);
	}

	[Fact]
	public void NotificationsAreScheduledOnPauseAndQuitAndCancelledOnResume()
	{
		Scene.OpenMap(true);
		Assert.True(EngineLoop.RunUntil(() => RewardsScene.DailyReward.IsInputEnabled, 0.05F, 40));
		RewardsScene.DailyReward.transform.Find("Claim").GetComponent<UIButtonBehaviour>().onClick.Invoke();
		// One energy is spent after the daily reward is claimed, so the energy is not full when
		// the application pauses.
		Energy.Instance.UseEnergy();
		EngineLoop.SendApplicationPause(true);
		// Keys 1, 2 and 3 hold the energy, daily reward and three-day notifications checked below.
		Assert.Equal(new[] { 1, 2, 3 }, EtceteraAndroid.Scheduled.Keys.OrderBy(k => k));
		AndroidNotificationConfiguration energy = EtceteraAndroid.Scheduled[1];
		Assert.Equal("Your energy is full!", energy.title);
		// One second of slack covers time passing between the pause and the check.
		Assert.InRange(energy.secondsFromNow, 299L, 300L);
		Assert.Equal("Come back and play", energy.subtitle);
		// The daily reminder is due at the wait for the next reward plus 12 hours, with one second
		// of slack.
		long daily = (long)(DailyReward.GetTimeTillNext() + TimeSpan.FromHours(12)).TotalSeconds;
		Assert.InRange(EtceteraAndroid.Scheduled[2].secondsFromNow, daily, daily + 1);
		// 3 * 24 * 3600 = 259200 seconds, three days.
		Assert.Equal(3 * 24 * 3600, EtceteraAndroid.Scheduled[3].secondsFromNow);

		EngineLoop.SendApplicationPause(false);
		// Resuming cancels every scheduled notification.
		Assert.Empty(EtceteraAndroid.Scheduled);

		Energy.Instance.FillEnergy();
		EngineLoop.SendApplicationQuit();
		// With energy full again, a quit schedules only the daily and three-day notifications.
		Assert.Equal(new[] { 2, 3 }, EtceteraAndroid.Scheduled.Keys.OrderBy(k => k));

		// The resume first clears what the quit scheduled; with NotificationsEnabled set to 0, the
		// next pause schedules none.
		EngineLoop.SendApplicationPause(false);
		CPlayerPrefs.SetInt("NotificationsEnabled", 0);
		EngineLoop.SendApplicationPause(true);
		Assert.Empty(EtceteraAndroid.Scheduled);
	}
}
