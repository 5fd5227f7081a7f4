/*
 * Builds the Main scene's rewards in two calls. MapScene calls BuildMap with world 1's island to
 * place a chest tied to a level and the daily treasure with its hiding places. MainScene calls
 * BuildForms, which registers two narrator prefabs in Resources and then builds the gift, narrator
 * and daily reward forms and returns them for MainScene to switch on. The private nested
 * UIChest.Content type is built by reflection and filled through its fields. Each part is built
 * inactive and switched on once its references are set.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Main scene's rewards: the level chest on world 1's level 2, the daily treasure with its
/// hiding places, the gift, narrator and daily reward forms, the narrator prefabs, and the daily
/// reward calendar.
/// </summary>
public static class RewardsScene
{
	/// <summary>
	/// Set by BuildMap and BuildForms; null until they have run.
	/// </summary>
	public static MapChest LevelChest { get; private set; }
	public static MapDailyTreasure DailyTreasure { get; private set; }
	public static UIFormGift Gift { get; private set; }
	public static UIFormNarrator Narrator { get; private set; }
	public static UIFormDailyReward DailyReward { get; private set; }

	/// <summary>
	/// The chest on the level it opens with, and the daily treasure beside the map.
	/// </summary>
	public static void BuildMap(GameObject island)
	{
		// The chest is placed at world position (1, 5) on world 1's island and given content
		// "chest", world 1 and level 2.
		LevelChest = Chest("LevelChest", island, new Vector3(1F, 5F, 0F));
		Loader.Set(LevelChest, "contentId", "chest");
		Loader.Set(LevelChest, "worldId", 1);
		Loader.Set(LevelChest, "levelId", 2);
		LevelChest.gameObject.SetActive(true);

		// The treasure root has no parent, so it sits outside the map hierarchy; it stays inactive
		// until its chest, positions and narrator keys are set.
		GameObject treasure = new GameObject("DailyTreasure");
		treasure.SetActive(false);
		DailyTreasure = treasure.AddComponent<MapDailyTreasure>();
		MapChest chest = Chest("Chest", treasure, Vector3.zero);
		chest.gameObject.SetActive(true);
		Loader.Set(DailyTreasure, "chest", chest);
		GameObject positions = new GameObject("Positions");
		positions.transform.SetParent(treasure.transform, false);
		// Two hiding places, given in world coordinates because each is set after parenting; both
		// are marked as world 1.
		Vector3[] places = { new Vector3(-5F, 3F, 0F), new Vector3(5F, 6F, 0F) };
		foreach (Vector3 place in places)
		{
			GameObject position = new GameObject("Position");
			position.transform.SetParent(positions.transform, false);
			position.transform.position = place;
			Loader.Set(position.AddComponent<MapChestPosition>(), "_world", 1);
		}
		Loader.Set(DailyTreasure, "rootPositions", positions.transform);
		Loader.Set(DailyTreasure, "pirateFirstTime", "NARRATOR_FIRST");
		// Three search lines, all of them the same key.
		Loader.Set(DailyTreasure, "pirateTextKeys", new[] { "NARRATOR_SEARCH", "NARRATOR_SEARCH", "NARRATOR_SEARCH" });
		Loader.Set(DailyTreasure, "pirateTomorrowKey", "NARRATOR_TOMORROW");
		// Both narrator lines hide after 3 seconds.
		Loader.Set(DailyTreasure, "pirateSearchHideTime", 3F);
		Loader.Set(DailyTreasure, "pirateTomorrowHideTime", 3F);
		treasure.SetActive(true);
	}

	/// <summary>
	/// A map chest that bobs while it waits and shrinks away when it opens.
	/// </summary>
	private static MapChest Chest(string name, GameObject parent, Vector3 position)
	{
		// Built inactive; callers switch the chest on once its fields are set.
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.SetParent(parent.transform, false);
		go.transform.position = position;
		MapChest chest = go.AddComponent<MapChest>();
		// The bob loops toward a 10% taller scale; its from value and duration are left at the
		// component's defaults.
		MapScaleModifier bob = go.AddComponent<MapScaleModifier>();
		Loader.Set(bob, "_isLoopable", true);
		Loader.Set(bob, "_to", new Vector3(1F, 1.1F, 1F));
		Loader.Set(chest, "modifiers", new MapModifier[] { bob });
		// A second scale modifier on the same object shrinks the chest to zero over 0.5 seconds
		// when it is hidden.
		MapScaleModifier hide = go.AddComponent<MapScaleModifier>();
		Loader.Set(hide, "_to", Vector3.zero);
		Loader.Set(hide, "_duration", 0.5F);
		Loader.Set(chest, "hideModifier", hide);
		return chest;
	}

	public static UIForm[] BuildForms(GameObject canvas)
	{
		// Both prefabs are registered in Resources before any form is built.
		Resources.Add("UI/NarratorQuest", NarratorPrefab("NarratorQuest"));
		Resources.Add("UI/NarratorDailyTreasure", NarratorPrefab("NarratorDailyTreasure"));

		Gift = Loader.Form<UIFormGift>(canvas, false, 0.3F);
		UIChest chest = BuildChest(Gift.gameObject);
		Loader.Set(Gift, "chest", chest);
		// The button sits on the chest's own object, so the chest itself is what gets tapped.
		UIButton chestButton = chest.gameObject.AddComponent<UIButton>();
		Loader.Set(Gift, "chestButton", chestButton);
		Loader.Set(Gift, "chestPingPong", chest.gameObject.AddComponent<UIPingPongModifier>());
		GameObject rays = Loader.Create("Rays", Gift.gameObject);
		Loader.Set(Gift, "ps", rays.AddComponent<ParticleRadiantEmitter>());
		rays.SetActive(true);
		// Only the chest is switched on here; the Gift form stays off until MainScene activates
		// it.
		chest.gameObject.SetActive(true);

		Narrator = Loader.Form<UIFormNarrator>(canvas, false, 0.3F);
		// One entry for each ENarrator kind, each naming the asset id to use.
		Loader.Set(Narrator, "characters", new[]
		{
			new UIFormNarrator.Character { key = ENarrator.Quest, assetId = 6 },
			new UIFormNarrator.Character { key = ENarrator.DailyTreasure, assetId = 7 }
		});
		GameObject background = Loader.Create("Background", Narrator.gameObject);
		background.AddComponent<Image>();
		// The background fades its colour over 0.3 seconds.
		Loader.Set(Narrator, "backgroundModifier", Widget<UIImageColorModifier>(background, 0.3F));
		background.SetActive(true);
		GameObject pivot = Loader.Create("Pivot", Narrator.gameObject);
		pivot.SetActive(true);
		Loader.Set(Narrator, "pivotTransform", pivot.transform);
		Loader.Set(Narrator, "button", Loader.Button("Tap", Narrator.gameObject, "OK"));

		DailyReward = BuildDailyReward(canvas);
		return new UIForm[] { Gift, Narrator, DailyReward };
	}

	/// <summary>
	/// Only the duration is set; every other setting keeps the modifier's default.
	/// </summary>
	private static T Widget<T>(GameObject go, float duration) where T : UIModifier
	{
		T modifier = go.AddComponent<T>();
		Loader.Set(modifier, "_duration", duration);
		return modifier;
	}

	/// <summary>
	/// A narrator: the character's line in a bubble that fades in and out, and its voice.
	/// </summary>
	private static GameObject NarratorPrefab(string name)
	{
		GameObject go = Loader.Create(name);
		Narrator narrator = go.AddComponent<Narrator>();
		Loader.Set(narrator, "label", Loader.Text("Line", go));
		AudioController voice = go.AddComponent<AudioController>();
		// Both narrator prefabs use the same RedBeardLogo clip for their voice.
		Loader.Set(voice, "_clip", EAudioClip.RedBeardLogo);
		Loader.Set(narrator, "audioController", voice);
		Loader.Set(narrator, "modifiers", new UIModifier[] { Loader.Fade(go, 0.3F) });
		return go;
	}

	/// <summary>
	/// The gift chest: closed and open parts, the texts of what it holds (coins, gems, energy, more
	/// energy, and each consumable), the coins that fly to the bar, and its sounds.
	/// </summary>
	public static UIChest BuildChest(GameObject form)
	{
		// Returned without being switched on; BuildForms activates it after wiring the gift form.
		GameObject go = Loader.Create("Chest", form);
		UIChest chest = go.AddComponent<UIChest>();
		GameObject effect = Loader.Create("OpenEffect", go);
		Loader.Set(chest, "openEffectScaleModifier", Widget<UIScaleModifier>(effect, 0.3F));
		Loader.Set(chest, "openEffectRotationModifier", Widget<UIRotationModifier>(effect, 0.3F));
		effect.SetActive(true);
		GameObject texts = Loader.Create("Texts", go);
		Loader.Set(chest, "textRootObj", texts);
		Loader.Set(chest, "textModifiers", new UIModifier[] { Widget<UIScaleModifier>(texts, 0.3F) });
		GameObject coins = Loader.Create("Coins", go);
		EffectCoinParticles coinParticles = coins.AddComponent<EffectCoinParticles>();
		Loader.Set(coinParticles, "_particleSystem", coins.AddComponent<ParticleSystem>());
		Loader.Set(coinParticles, "target", texts.transform);
		Loader.Set(coinParticles, "curve", AnimationCurve.Linear(0F, 0F, 1F, 1F));
		coins.SetActive(true);
		Loader.Set(chest, "coinPs", coinParticles);
		Loader.Set(chest, "audioController", go.AddComponent<AudioController>());
		// The four currency contents use id -1; only the consumables carry ids, 1 and 2.
		Loader.Set(chest, "contentSoft", Content(texts, "Soft", -1, "COINS"));
		Loader.Set(chest, "contentHard", Content(texts, "Hard", -1, "GEMS"));
		Loader.Set(chest, "contentEnergy", Content(texts, "Energy", -1, "ENERGY"));
		Loader.Set(chest, "contentMaxEnergy", Content(texts, "MaxEnergy", -1, "MAXENERGY"));
		// The array is made of the exact nested type, so the field receives a typed array and not
		// an object array.
		Type contentType = typeof(UIChest).GetNestedType("Content", BindingFlags.NonPublic);
		Array consumables = Array.CreateInstance(contentType, 2);
		consumables.SetValue(Content(texts, "Consumable1", 1, "CONSUMABLE_BOMB"), 0);
		consumables.SetValue(Content(texts, "Consumable2", 2, "CONSUMABLE_FREEZE"), 1);
		Loader.Set(chest, "contentConsumables", consumables);
		// One open object and one closed object.
		Loader.Set(chest, "openObjs", new[] { Loader.Create("Open", go) });
		Loader.Set(chest, "closedObjs", new[] { Loader.Create("Closed", go) });
		return chest;
	}

	private static object Content(GameObject texts, string name, int id, string key)
	{
		// The private nested type is looked up again on every call.
		Type contentType = typeof(UIChest).GetNestedType("Content", BindingFlags.NonPublic);
		object content = Activator.CreateInstance(contentType, true);
		Text text = Loader.Text(name, texts);
		// GetField without binding flags finds public instance fields only; a renamed or
		// non-public field gives null and this line throws.
		contentType.GetField("text").SetValue(content, text);
		contentType.GetField("outline").SetValue(content, text.gameObject.AddComponent<Outline>());
		contentType.GetField("content").SetValue(content, Loader.Create(name + "Icon", texts));
		contentType.GetField("id").SetValue(content, id);
		contentType.GetField("key").SetValue(content, key);
		return content;
	}

	/// <summary>
	/// The calendar: the daily reward, seven days with their slots for the claim button, the
	/// claim button and the countdown to the next day.
	/// </summary>
	private static UIFormDailyReward BuildDailyReward(GameObject canvas)
	{
		GameObject rewardObject = new GameObject("DailyReward");
		// The reward object is created active, has no parent, and is reachable only through the
		// form.
		DailyReward reward = rewardObject.AddComponent<DailyReward>();

		UIFormDailyReward form = Loader.Form<UIFormDailyReward>(canvas, false, 0.3F);
		Loader.Set(form, "reward", reward);
		Loader.Set(form, "closeButton", Loader.Button("Close", form.gameObject, "OK"));
		GameObject claim = Loader.Create("Claim", form.gameObject);
		Loader.Set(form, "claimButton", claim.AddComponent<UIButtonBehaviour>());
		Loader.Set(form, "claimButtonText", Loader.Text("Text", claim, "CLAIM"));
		claim.SetActive(true);
		GameObject timer = Loader.Create("Timer", form.gameObject);
		Loader.Set(form, "claimTimeObj", timer);
		Loader.Set(form, "claimTimeHourText", Loader.Text("Hours", timer));
		Loader.Set(form, "claimTimeMinuteText", Loader.Text("Minutes", timer));
		Loader.Set(form, "claimTimeSecondText", Loader.Text("Seconds", timer));

		// Seven days, each with its own slot for the claim button, in two arrays that share the
		// same index.
		UIDailyElement[] elements = new UIDailyElement[7];
		RectTransform[] slots = new RectTransform[7];
		for (int i = 0; i < elements.Length; i++)
		{
			GameObject day = Loader.Create("Day" + (i + 1), form.gameObject);
			elements[i] = day.AddComponent<UIDailyElement>();
			Loader.Set(elements[i], "_dayText", Loader.Text("Day", day));
			Loader.Set(elements[i], "_rewardText", Loader.Text("Reward", day));
			Loader.Set(elements[i], "_active", Loader.Create("Active", day));
			Loader.Set(elements[i], "_inactive", Loader.Create("Inactive", day));
			Loader.Set(elements[i], "_open", Loader.Create("Open", day));
			day.SetActive(true);
			GameObject slot = Loader.Create("Slot" + (i + 1), form.gameObject);
			// The cast throws InvalidCastException if the slot carries a plain Transform instead
			// of a RectTransform.
			slots[i] = (RectTransform)slot.transform;
			// Slots are 100 apart starting at x -300: day 1 at -300 and day 7 at 300, all at y
			// -100.
			slots[i].anchoredPosition = new Vector2(-300F + i * 100F, -100F);
		}
		Loader.Set(form, "elements", elements);
		Loader.Set(form, "claimButtonPositions", slots);
		return form;
	}
}
