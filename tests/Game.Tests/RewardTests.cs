/*
 * Checks the map's rewards by clicking buttons and stepping frames. The daily calendar pays
 * today's reward once and moves on when the saved date is backdated. The gift form grants its
 * contents on the first chest click and nothing after it closes. The narrator shows and hides a
 * line. The daily treasure chest appears at one of two places, pays once and waits a day. All
 * amounts build on the starting 500 coins and 5 energy.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The daily treasure and its narrator, the gift form, the narrator's lines and the
/// daily reward calendar. (The level chest opens back from its level: see LevelTests.)
/// </summary>
public class RewardTests
{
	public RewardTests()
	{
		Scene.Clear();
	}

	/// <summary>
	/// Invokes the button's onClick event directly, not through a pointer tap.
	/// </summary>
	private static void Click(UIButtonBehaviour button)
	{
		button.onClick.Invoke();
	}

	[Fact]
	public void CalendarClaimsTodayOnce()
	{
		// The daily reward form is kept open so the test can claim from it.
		Scene.OpenMap(true);
		UIFormDailyReward form = RewardsScene.DailyReward;
		Assert.True(EngineLoop.RunUntil(() => form.IsInputEnabled, 0.05F, 40));
		UIDailyElement[] days = form.GetComponentsInChildren<UIDailyElement>();
		// Seven days show: day 1 gives +100 and day 2 gives +2.
		Assert.Equal(7, days.Length);
		Assert.Equal("+100", Scene.TextOf(days[0], "Reward"));
		Assert.Equal("+2", Scene.TextOf(days[1], "Reward"));
		Assert.Equal(UIDailyElement.EState.Active, days[0].State);
		UIButtonBehaviour claim = form.transform.Find("Claim").GetComponent<UIButtonBehaviour>();

		// Claiming day 1: 500 + 100 = 600 coins.
		Click(claim);
		Assert.Equal(600, Prefs.GetSoftCurrency());
		Assert.True(DailyReward.Collected);
		Assert.Equal(UIDailyElement.EState.ActiveOpen, days[0].State);
		EngineLoop.Run(60, 0.05F);
		// After the claim animation, the claim button sits at the Slot2 position and a timer
		// counts the hours to the next UTC midnight.
		Assert.Equal(((RectTransform)form.transform.Find("Slot2")).anchoredPosition, ((RectTransform)claim.transform).anchoredPosition);
		Assert.True(form.transform.Find("Timer").gameObject.activeSelf);
		TimeSpan left = DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow;
		Assert.Equal(((int)left.TotalHours).ToString("00"), Scene.TextOf(form.transform.Find("Timer"), "Hours"));

		// Re-enabling the button does not pay twice; coins stay at 600.
		claim.interactable = true;
		Click(claim);
		Assert.Equal(600, Prefs.GetSoftCurrency());

		// Backdating the collection by a day moves the calendar to day 2 on the next frame.
		Prefs.SetDateTime("DailyCollected", DateTime.UtcNow.AddDays(-1));
		EngineLoop.Run(1, 0.05F);
		Assert.Equal(2, DailyReward.Day);
		Assert.Equal(UIDailyElement.EState.Inactive, days[0].State);
		Assert.Equal(UIDailyElement.EState.Active, days[1].State);
		Assert.True(claim.interactable);
		// Day 2 pays energy: 5 − 3 = 2, then + 2 = 4.
		Energy.Instance.UseEnergy();
		Energy.Instance.UseEnergy();
		Energy.Instance.UseEnergy();
		Click(claim);
		Assert.Equal(4, Energy.Instance.Value);
	}

	[Fact]
	public void GiftFormOpensTheChestAndGrantsOnce()
	{
		Scene.OpenMap();
		UIFormGift gift = RewardsScene.Gift;
		MainScene.Sfx.Played.Clear();
		// After the chest click: coins 500 + 100 = 600, energy maximum and value 6, and item 2
		// holds 3.
		gift.Setup(100, 2, 1, 1, new[] { new UIChest.ConsumableContent(2, 3, "Freeze") });
		gift.SetVisibility(true);
		EngineLoop.Run(20, 0.05F);
		Transform texts = gift.transform.Find("Chest").Find("Texts");
		Assert.Equal("+100 Coins", Scene.TextOf(texts, "Soft"));
		Assert.Equal("+3 Freeze", Scene.TextOf(texts, "Consumable2"));
		Assert.True(texts.Find("Consumable2Icon").gameObject.activeSelf);
		Assert.True(gift.transform.Find("Chest").Find("Closed").gameObject.activeSelf);

		UIButton chest = gift.transform.Find("Chest").GetComponent<UIButton>();
		chest.Click();
		Assert.Equal(600, Prefs.GetSoftCurrency());
		Assert.Equal(7, Prefs.GetHardCurrency());
		Assert.Equal(6, Energy.Instance.Maximum);
		Assert.Equal(6, Energy.Instance.Value);
		Assert.Equal(3, Prefs.GetInventoryItem(2));
		EngineLoop.Run(20, 0.05F);
		Assert.True(gift.transform.Find("Chest").Find("Open").gameObject.activeSelf);
		Assert.Contains("GUI_UI_Chest_Opening", MainScene.Sfx.Played);
		Assert.Contains("GUI_UI_Chest_GainRewards", MainScene.Sfx.Played);

		// The second click closes the form. A third, after it has hidden, grants nothing more, so
		// coins stay at 600.
		chest.Click();
		EngineLoop.Run(20, 0.05F);
		Assert.False(gift.IsVisible);
		chest.Click();
		Assert.Equal(600, Prefs.GetSoftCurrency());
	}

	[Fact]
	public void NarratorShowsALineAndHidesWhenTold()
	{
		Scene.OpenMap();
		UIFormNarrator narrator = RewardsScene.Narrator;
		// Show returns true and spawns the DailyTreasure narrator clone with the given line and
		// the logo sound.
		Assert.True(narrator.Show(ENarrator.DailyTreasure, "Ahoy"));
		EngineLoop.Run(1, 0.05F);
		Narrator shown = narrator.GetComponentInChildren<Narrator>();
		Assert.Equal("NarratorDailyTreasure(Clone)", shown.name);
		Assert.Equal("Ahoy", Scene.TextOf(shown, "Line"));
		Assert.Contains("RedBeardLogo", MainScene.Sfx.Played);

		// The first tap does not hide the form. A second tap after 30 frames hides it and removes
		// the narrator instance.
		narrator.transform.Find("Tap").GetComponent<UIButton>().Click();
		Assert.True(narrator.IsVisible);
		EngineLoop.Run(30, 0.05F);
		narrator.transform.Find("Tap").GetComponent<UIButton>().Click();
		EngineLoop.Run(30, 0.05F);
		Assert.False(narrator.IsVisible);
		Assert.Null(narrator.GetComponentInChildren<Narrator>());
	}

	[Fact]
	public void DailyTreasureComesTellsAndWaitsForTheNextDay()
	{
		// With level 1-2 unlocked, the chest appears with its narrator line, which hides by itself
		// within 80 frames.
		Prefs.SetLevelUnlocked(1, 2, true);
		DataStorage.Worlds.LoadPrefsData();
		Scene.OpenMap();
		MapChest chest = RewardsScene.DailyTreasure.GetComponentInChildren<MapChest>(true);
		Assert.True(EngineLoop.RunUntil(() => chest.gameObject.activeSelf, 0.05F, 40));
		UIFormNarrator narrator = RewardsScene.Narrator;
		Assert.True(narrator.IsVisible);
		Narrator first = narrator.GetComponentInChildren<Narrator>();
		Assert.Equal("NarratorDailyTreasure(Clone)", first.name);
		Assert.Equal("Arr! A treasure lies hidden on the shores!", Scene.TextOf(first, "Line"));
		EngineLoop.Run(80, 0.05F);
		Assert.False(narrator.IsVisible);
		// Thirty SetChest calls place the chest at only two positions, collected into a set by
		// Vector3 equality.
		System.Collections.Generic.HashSet<Vector3> places = new System.Collections.Generic.HashSet<Vector3> { chest.transform.position };
		for (int i = 0; i < 30; i++)
		{
			RewardsScene.DailyTreasure.SetChest();
			places.Add(chest.transform.position);
		}
		Assert.Equal(new[] { new Vector3(-5F, 3F, 0F), new Vector3(5F, 6F, 0F) }, places.OrderBy(p => p.x));

		int coins = Prefs.GetSoftCurrency(), items = Prefs.GetInventoryItem(1) + Prefs.GetInventoryItem(2);
		// Tapping the chest makes it non-interactable and logs a DailyReward analytics event.
		Scene.Tap(chest.transform.position);
		Assert.False(chest.interactable);
		Assert.Contains("DailyReward", Services.AnalyticsService.Events);
		EngineLoop.Run(20, 0.05F);
		RewardsScene.Gift.transform.Find("Chest").GetComponent<UIButton>().Click();
		// The gift pays either 250 coins or one of item 1 or item 2.
		Assert.True(Prefs.GetSoftCurrency() == coins + 250 || Prefs.GetInventoryItem(1) + Prefs.GetInventoryItem(2) == items + 1);
		EngineLoop.Run(120, 0.05F);
		// After the gift, the narrator asks the player to come back tomorrow, and the collection
		// time is saved. ShowNarrator repeats the same line.
		Assert.True(narrator.IsVisible);
		Assert.Equal("Come back tomorrow for more treasure!", Scene.TextOf(narrator.GetComponentInChildren<Narrator>(), "Line"));
		Assert.True((DateTime.UtcNow - Prefs.GetDateTime("DailyTreasureTime")).TotalMinutes < 1);
		EngineLoop.Run(80, 0.05F);
		RewardsScene.DailyTreasure.ShowNarrator();
		EngineLoop.Run(1, 0.05F);
		Assert.Equal("Come back tomorrow for more treasure!", Scene.TextOf(narrator.GetComponentInChildren<Narrator>(), "Line"));

		// An hour since collection is less than a day, so after a reload the chest stays hidden.
		Prefs.SetDateTime("DailyTreasureTime", DateTime.UtcNow.AddHours(-1));
		SceneChanger.Instance.ChangeTo(EScene.Main);
		EngineLoop.Run(2, 0.05F);
		Scene.TapToStart();
		Assert.True(EngineLoop.RunUntil(() => RewardsScene.DailyReward.IsInputEnabled, 0.05F, 40));
		RewardsScene.DailyReward.transform.Find("Close").GetComponent<UIButton>().Click();
		EngineLoop.Run(40, 0.05F);
		Assert.False(RewardsScene.DailyTreasure.GetComponentInChildren<MapChest>(true).gameObject.activeSelf);
	}
}
