using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Main scene's achievements and notifications: the local notification manager with its
/// energy, daily reward and timed notifications, the achievement manager, the achievements form
/// with a row for each achievement and the game-services content, the settings form, and the
/// achievement notification that slides in.
/// </summary>
public static class AchievementScene
{
	public static UIFormAchievements Achievements { get; private set; }
	public static UIFormAchievementNotification Notification { get; private set; }

	public static void BuildManagers()
	{
		// The object stays inactive while its fields are filled, so the manager's Awake and
		// OnEnable run only at the SetActive(true) below, with all notifications already in place.
		GameObject go = new GameObject("LocalNotificationManager");
		go.SetActive(false);
		LocalNotificationManager manager = go.AddComponent<LocalNotificationManager>();
		Loader.Set(manager, "energyNotification", Element(new EnergyNotification(), 1, "NOTIFICATION_ENERGY"));
		Loader.Set(manager, "_dailyRewardNotification", Element(new DailyNotification(), 2, "NOTIFICATION_DAILY"));
		// The come-back notification takes id 3, after energy (1) and daily (2); each of the three
		// gets its own id here.
		TimedNotification timed = Element(new TimedNotification(), 3, "NOTIFICATION_COME_BACK");
		// Three days, set only on the come-back notification.
		Loader.Set(timed, "days", 3);
		Loader.Set(manager, "_timedNotifications", new[] { timed });
		Loader.Set(manager, "showDelay", 2F);
		go.SetActive(true);
		// This object is active from creation, so its component wakes as soon as it is added,
		// after the notification manager has been enabled.
		new GameObject("AchievementManager").AddComponent<AchievementManager>();
	}

	/// <summary>
	/// Fills the fields the three notifications share; only the id and the title differ between
	/// them.
	/// </summary>
	private static T Element<T>(T notification, int id, string title) where T : LocalNotificationElement
	{
		Loader.Set(notification, "_id", id);
		Loader.Set(notification, "_title", title);
		Loader.Set(notification, "_subTitle", "NOTIFICATION_SUBTITLE");
		Loader.Set(notification, "_smallIcon", "icon_small");
		Loader.Set(notification, "_largeIcon", "icon_large");
		Loader.Set(notification, "_shouldSet", true);
		return notification;
	}

	public static UIForm[] BuildForms(GameObject canvas)
	{
		// Must run before the rows are built: each row loads this prefab by the same path and
		// takes its UICoin.
		Resources.Add("Prefabs/Coin", Coin());
		Achievements = Loader.Form<UIFormAchievements>(canvas, false, 0.2F);
		Loader.Set(Achievements, "_rows", new[] { Row(Achievements.gameObject, 1), Row(Achievements.gameObject, 2) });
		GameServices(Achievements.gameObject);

		Notification = BuildNotification(canvas);

		UIFormSettings settings = Loader.Form<UIFormSettings>(canvas, false, 0.2F);
		return new UIForm[] { Achievements, Notification, settings };
	}

	/// <summary>
	/// The achievement notification, on the Main and the Game scenes: it slides in and out again
	/// for each achievement in its queue.
	/// </summary>
	public static UIFormAchievementNotification BuildNotification(GameObject canvas)
	{
		UIFormAchievementNotification notification = Loader.Form<UIFormAchievementNotification>(canvas, true, 0F);
		Loader.Set(notification, "_ignoreOrderLookup", true);
		Loader.Set(notification, "titleText", Loader.Text("Title", notification.gameObject));
		Loader.Set(notification, "descriptionText", Loader.Text("Description", notification.gameObject));
		// Keyframes are 0 at both ends and 1 from 0.3 to 0.7. Over the one-second duration it
		// moves for 0.3 s, holds for 0.4 s and moves back for 0.3 s, with _from 400 up on y.
		UITranslateModifier slide = notification.gameObject.AddComponent<UITranslateModifier>();
		Loader.Set(slide, "_duration", 1F);
		Loader.Set(slide, "_from", new Vector3(0F, 400F, 0F));
		Loader.Set(slide, "_curve", new AnimationCurve(new Keyframe(0F, 0F), new Keyframe(0.3F, 1F), new Keyframe(0.7F, 1F), new Keyframe(1F, 0F)));
		Loader.Set(notification, "animations", new UIModifier[] { slide });
		return notification;
	}

	private static GameObject Coin()
	{
		GameObject coin = Loader.Create("Coin");
		Loader.Set(coin.AddComponent<UICoin>(), "_speed", 2000F);
		return coin;
	}

	/// <summary>
	/// Every row animation uses the same 0.2 s duration.
	/// </summary>
	private static T Modifier<T>(GameObject go) where T : UIModifier
	{
		T modifier = go.AddComponent<T>();
		Loader.Set(modifier, "_duration", 0.2F);
		return modifier;
	}

	/// <summary>
	/// Turns the child on at once. Where fields must be set before a child wakes, the code calls
	/// Loader.Create instead and activates the child afterwards.
	/// </summary>
	private static GameObject Part(string name, GameObject parent)
	{
		GameObject go = Loader.Create(name, parent);
		go.SetActive(true);
		return go;
	}

	/// <summary>
	/// An achievement's row: its stars, texts, reward, progress, claim button and the coins it
	/// sends to the currency bar.
	/// </summary>
	private static UIAchievement Row(GameObject form, int index)
	{
		GameObject go = Loader.Create("Achievement" + index, form);
		UIAchievement row = go.AddComponent<UIAchievement>();
		// Index i in all five arrays belongs to the same star: Star1 and GreyStar1 at 0, Star2 and
		// GreyStar2 at 1.
		Image[] stars = new Image[2], grey = new Image[2];
		UIScaleModifier[] starAnimations = new UIScaleModifier[2], greyAnimations = new UIScaleModifier[2];
		ParticleSystem[] particles = new ParticleSystem[2];
		for (int i = 0; i < stars.Length; i++)
		{
			GameObject star = Part("Star" + (i + 1), go);
			stars[i] = star.AddComponent<Image>();
			starAnimations[i] = Modifier<UIScaleModifier>(star);
			particles[i] = star.AddComponent<ParticleSystem>();
			GameObject greyStar = Part("GreyStar" + (i + 1), go);
			grey[i] = greyStar.AddComponent<Image>();
			greyAnimations[i] = Modifier<UIScaleModifier>(greyStar);
		}
		Loader.Set(row, "starImages", stars);
		Loader.Set(row, "starImagesGrayscale", grey);
		Loader.Set(row, "starAnimations", starAnimations);
		Loader.Set(row, "starGrayscaleAnimations", greyAnimations);
		Loader.Set(row, "starParticles", particles);
		Loader.Set(row, "titleText", Loader.Text("Title", go));
		Loader.Set(row, "descriptionText", Loader.Text("Description", go));
		GameObject reward = Part("Reward", go);
		Loader.Set(row, "rewardObj", reward);
		Loader.Set(row, "rewardText", Loader.Text("Amount", reward));
		Loader.Set(row, "buttonsObj", Part("Buttons", go));
		GameObject progress = Part("Progress", go);
		Loader.Set(row, "progressObj", progress);
		Loader.Set(row, "progressImage", progress.AddComponent<Image>());
		Loader.Set(row, "progressText", Loader.Text("Text", progress));
		GameObject claim = Part("Claim", go);
		Loader.Set(row, "claimObj", claim);
		GameObject button = Loader.Create("Button", claim);
		Loader.Set(row, "claimButton", button.AddComponent<UIButtonBehaviour>());
		button.SetActive(true);
		Loader.Set(row, "claimButtonTextObj", Part("Text", claim));
		Loader.Set(row, "claimButtonTextGrayscaleObj", Part("GreyText", claim));
		GameObject completed = Part("Completed", go);
		completed.AddComponent<Image>();
		Loader.Set(row, "completedObj", completed);
		Loader.Set(row, "completedAnimation", Modifier<UIImageFillModifier>(completed));
		Loader.Set(row, "completedBackgroundObj", Part("CompletedBackground", go));
		Loader.Set(row, "coinPrefab", Resources.Load<GameObject>("Prefabs/Coin").GetComponent<UICoin>());
		// Coins leave from the claim part's position, 0.1 s apart.
		Loader.Set(row, "coinDepartureTransform", claim.transform);
		Loader.Set(row, "timeBetweenCoins", 0.1F);
		Loader.Set(row, "claimAfterDelay", 0.2F);
		Loader.Set(row, "borderAnimation", Modifier<UIScaleModifier>(Part("Border", go)));
		Loader.Set(row, "buttonBackgroundAnimation", Modifier<UIScaleModifier>(Part("ButtonBackground", go)));
		// Activated last, after every field of the row is set.
		go.SetActive(true);
		return row;
	}

	/// <summary>
	/// The game-services content: its button and text, and the icons of the two platforms.
	/// </summary>
	private static void GameServices(GameObject form)
	{
		GameObject go = Loader.Create("GameServices", form);
		UIGameServicesContent content = go.AddComponent<UIGameServicesContent>();
		GameObject button = Loader.Create("Button", go);
		Loader.Set(content, "contentInteraction", button.AddComponent<UIButtonBehaviour>());
		button.SetActive(true);
		// GameServiceUI is a non-public nested type, so it is reached by reflection. If it is
		// renamed, GetNestedType returns null and CreateInstance throws.
		Type uiType = typeof(UIGameServicesContent).GetNestedType("GameServiceUI", System.Reflection.BindingFlags.NonPublic);
		foreach (string platform in new[] { "googlePlayGamesUI", "gameCenterUI" })
		{
			// The true argument lets a non-public constructor be used.
			object ui = Activator.CreateInstance(uiType, true);
			// GetField without binding flags finds only public fields. A missing or non-public
			// icon, loginText or achievementsText gives null, and SetValue throws.
			uiType.GetField("icon").SetValue(ui, Part(platform, go).AddComponent<Image>());
			uiType.GetField("loginText").SetValue(ui, "GS_LOGIN");
			uiType.GetField("achievementsText").SetValue(ui, "GS_ACHIEVEMENTS");
			// The same string names both the child object holding the icon and the field on the
			// content, one per platform.
			Loader.Set(content, platform, ui);
		}
		Loader.Set(content, "gameServiceText", Loader.Text("Text", go));
		Loader.Set(content, "authenticationErrorKey", "GS_ERROR");
		go.SetActive(true);
	}
}
