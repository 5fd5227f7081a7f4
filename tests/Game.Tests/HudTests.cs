/*
 * Checks the HUD during play of world 1's level 1 and world 2's levels 4 and 5. The CountDown
 * local function samples the countdown label each tick and keeps each new label while asserting
 * play has not started. It stops when the form hides or after 10 labels. The point bar fills, the
 * orb counts and the notification texts are read after each kill or press, and Replay restarts the
 * level through the pause form.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The countdown, the goals' counters, signs and notifications, the point bar, the consumable orbs
/// and their powers, and the panels of the target and unit-drag game modes.
/// </summary>
public class HudTests
{
	/// <summary>
	/// Runs before every test, since xUnit creates a fresh instance per test.
	/// </summary>
	public HudTests()
	{
		Scene.Clear();
	}

	[Fact]
	public void CountdownGoalsPointBarAndOrbs()
	{
		Prefs.AddInventoryItem(1, 1);
		Scene.OpenMap();
		Scene.Tap(MapScene.Root.GetLevel(1, 1).transform.position);
		Assert.True(EngineLoop.RunUntil(() => LevelController.Instance != null && LevelController.Instance.Progress == 1F, 0.05F, 400));
		UIFormCountdown countdown = Object.FindObjectOfType<UIFormCountdown>();
		List<string> CountDown()
		{
			List<string> labels = new List<string>();
			// The cap of 10 labels keeps a countdown that never hides from looping forever.
			while (countdown.IsVisible && labels.Count < 10)
			{
				string label = Scene.TextOf(countdown, "Label");
				if (labels.LastOrDefault() != label) labels.Add(label);
				Assert.NotEqual(EPlayState.Playing, LevelController.Instance.PlayState);
				EngineLoop.Run(1, 0.05F);
			}
			return labels;
		}
		Assert.Equal(new[] { "3", "2", "1", "GO!" }, CountDown());
		Assert.Equal(EPlayState.Playing, LevelController.Instance.PlayState);

		UIFormGame hud = GameScene.Hud;
		Assert.Equal("0 / 50", Scene.TextOf(hud.transform.Find("Objective1"), "Text"));
		Assert.Equal("0 / 4", Scene.TextOf(hud.transform.Find("Objective4"), "Text"));
		Transform bar = hud.transform.Find("PointBar");
		Scene.Kill(-5.5F);
		Assert.Equal("25 / 50", Scene.TextOf(hud.transform.Find("Objective1"), "Text"));
		// Precision 1 compares to one decimal place. A 25-point kill fills segment 1 to 56; a
		// second brings it to 112, so each 25 points adds 56 in this segment.
		Assert.Equal(56F, ((RectTransform)bar.Find("Segment1").Find("Fill")).sizeDelta.x, 1);
		Assert.True(bar.Find("ParticleCamera").GetComponent<Camera>().enabled);
		Scene.Kill(-1.1F);
		// At 50 points goal 1 is met: its sign shows and a single point notification appears.
		Assert.True(hud.transform.Find("Sign1").GetComponent<UIObjective>().IsVisible);
		UIObjectiveNotification notification = Object.FindObjectsOfType<UIObjectiveNotification>().Single();
		Assert.True(notification.IsPointNotification);
		Assert.Equal("Score 50 points", Scene.TextOf(notification, "Text"));
		Assert.True(notification.transform.Find("Star1").gameObject.activeSelf);
		Assert.Equal(112F, ((RectTransform)bar.Find("Segment1").Find("Fill")).sizeDelta.x, 1);
		Assert.True(bar.Find("Segment1").Find("Star").GetComponent<UIModifier>().IsAnimating);

		UIOrb bomb = hud.transform.Find("Orb1").GetComponent<UIOrb>();
		string count = Prefs.GetInventoryItem(1).ToString();
		Assert.Equal(count, Scene.TextOf(bomb, "Count"));
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectsOfType<AiControls>().Any(u => u.State == AiControls.EState.Moving), 0.05F, 100));
		LevelController.Instance.SetPlayState(EPlayState.Paused);
		bomb.Press();
		// While paused, pressing the bomb uses nothing, so the count does not change.
		Assert.Equal(count, Scene.TextOf(bomb, "Count"));
		LevelController.Instance.SetPlayState(EPlayState.Playing);
		// Counts the moving units before the press; the bomb must kill them all, so the kill
		// statistic equals this count.
		int alive = Object.FindObjectsOfType<AiControls>().Count(u => u.State == AiControls.EState.Moving);
		bomb.Press();
		Assert.Equal(Prefs.GetInventoryItem(1).ToString(), Scene.TextOf(bomb, "Count"));
		Assert.DoesNotContain(Object.FindObjectsOfType<AiControls>(), u => u.State == AiControls.EState.Moving);
		Assert.Equal(1, Game.Instance.Statistics.PowerFireActivations.Value);
		Assert.Equal(alive, Game.Instance.Statistics.PowerFireKills.Value);
		Assert.Contains("ConsumableUsed 1 bomb", Services.AnalyticsService.Events);
		Assert.True(bar.Find("Segment3").Find("Star").GetComponent<UIModifier>().IsAnimating);
		string[] shown = Object.FindObjectsOfType<UIObjectiveNotification>().Select(n => Scene.TextOf(n, "Text")).ToArray();
		// No notification text may appear twice.
		Assert.Equal(shown.Distinct(), shown);

		bomb.Consumable.AddItems(-Prefs.GetInventoryItem(1));
		// With no items left the count reads "+" and a press opens the consumables shop and pauses
		// play.
		Assert.Equal("+", Scene.TextOf(bomb, "Count"));
		bomb.Press();
		UIFormConsumables shop = Object.FindObjectOfType<UIFormConsumables>();
		Assert.True(shop.IsVisible);
		Assert.Equal(EPlayState.Paused, LevelController.Instance.PlayState);
		Assert.True(EngineLoop.RunUntil(() => shop.IsInputEnabled, 0.05F, 40));
		shop.transform.Find("Back").GetComponent<UIButton>().Click();
		// Back runs the full countdown again before play resumes.
		Assert.Equal(new[] { "3", "2", "1", "GO!" }, CountDown());
		Assert.Equal(EPlayState.Playing, LevelController.Instance.PlayState);
	}

	[Fact]
	public void TargetThrowsCountDownAndDraggedUnitsTakeTheirLanes()
	{
		Prefs.SetWorldUnlocked(2, true);
		Prefs.SetLevelUnlocked(2, 4, true);
		Prefs.SetLevelUnlocked(2, 5, true);
		DataStorage.Worlds.LoadPrefsData();
		Scene.PlayLevel(2, 4);
		UIFormGMTargets targets = Object.FindObjectOfType<UIFormGMTargets>();
		Assert.True(targets.IsVisible);
		Assert.Equal("3", Scene.TextOf(targets, "Throws"));
		PlayerControls player = (PlayerControls)Game.Instance.Player.Controls;
		foreach (string left in new[] { "2", "1", "0" })
		{
			// Each throw waits until the player is idle; the three throws count down 2, 1, 0.
			Assert.True(EngineLoop.RunUntil(() => !player.IsThrowing, 0.05F, 120));
			Scene.ThrowAt(0F);
			EngineLoop.Run(1, 0.05F);
			Assert.Equal(left, Scene.TextOf(targets, "Throws"));
		}
		Assert.True(EngineLoop.RunUntil(() => !player.IsThrowing, 0.05F, 120));
		Scene.ThrowAt(0F);
		// With no throws left, a further throw does not start.
		Assert.False(player.IsThrowing);
		Replay();
		// Replay restores the three throws.
		Assert.Equal("3", Scene.TextOf(targets, "Throws"));

		Game.Instance.EndGame(false);
		SceneChanger.Instance.ChangeTo(EScene.Main);
		EngineLoop.Run(2, 0.05F);
		Scene.TapToStart();
		Scene.Tap(MapScene.Root.GetLevel(2, 5).transform.position);
		Assert.True(EngineLoop.RunUntil(() => GameTime.PlayState == EPlayState.Running, 0.05F, 400));
		UIFormGMDragUnit drag = Object.FindObjectOfType<UIFormGMDragUnit>();
		Assert.True(drag.IsVisible);
		UIDraggableUnit goblin = drag.GetButton(1);
		Assert.Equal("2", Scene.TextOf(goblin, "Count"));
		Assert.True(drag.GetButton(2).gameObject.activeSelf);
		float pixelsPerUnit = Screen.height / (Camera.main.orthographicSize * 2F);
		// Converts world height 1.1 to screen pixels for the orthographic camera: pixels per unit
		// is screen height over twice the orthographic size, added to the screen centre. For a
		// 1080-pixel screen and size 5 that is 108 per unit, so y = 118.8 + 540 = 658.8.
		Vector2 drop = new Vector2(Screen.width / 2F, 1.1F * pixelsPerUnit + Screen.height / 2F);
		int units = Object.FindObjectsOfType<AiControls>().Length;
		goblin.OnBeginDrag(drop);
		goblin.OnDrag(drop);
		goblin.OnEndDrag(drop);
		Assert.Equal("1", Scene.TextOf(goblin, "Count"));
		Assert.Equal(units + 1, Object.FindObjectsOfType<AiControls>().Length);
		// Dropping a goblin there uses one of its 2 and spawns one unit at x 0 and y 1.1.
		Assert.Contains(Object.FindObjectsOfType<AiControls>(), u => Mathf.Abs(u.transform.position.y - 1.1F) < 0.01F && Mathf.Abs(u.transform.position.x) < 0.01F);
		Replay();
		// Replay restores the goblin count to 2, and the next drag works again.
		Assert.Equal("2", Scene.TextOf(goblin, "Count"));
		goblin.OnBeginDrag(drop);
		goblin.OnDrag(drop);
		goblin.OnEndDrag(drop);
		Assert.Equal("1", Scene.TextOf(goblin, "Count"));
	}

	/// <summary>
	/// Opens the pause form, waits for it to accept input, presses Replay and waits until it hides.
	/// </summary>
	private static void Replay()
	{
		GameScene.Hud.transform.Find("Pause").GetComponent<UIButton>().Click();
		Assert.True(EngineLoop.RunUntil(() => GameScene.Pause.IsInputEnabled, 0.05F, 40));
		GameScene.Pause.transform.Find("Replay").GetComponent<UIButtonBehaviour>().onClick.Invoke();
		Assert.True(EngineLoop.RunUntil(() => !GameScene.Pause.IsVisible, 0.05F, 100));
	}
}
