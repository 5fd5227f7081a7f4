using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Game scene's HUD: the HUD form with the goals' counters and signs, the point bar, the
/// consumable orbs and the pause button; the countdown, the goal notifications, the blink, the
/// consumables form, the confirmation and the game-mode panels; and the parts that the loading
/// screen and the pause menu share with it (large goals, the units' icons).
/// </summary>
public static class HudScene
{
	public static UIForm[] BuildForms(GameObject canvas)
	{
		UIFormGame hud = Loader.Form<UIFormGame>(canvas, false, 0.2F);
		GameObject go = hud.gameObject;
		// Four counters named Objective1 to Objective4, while there are three signs.
		UIGameObjective[] counters = new UIGameObjective[4];
		for (int i = 0; i < counters.Length; i++)
		{
			GameObject counter = Loader.Create("Objective" + (i + 1), go);
			counters[i] = counter.AddComponent<UIGameObjective>();
			Loader.Set(counters[i], "text", Loader.Text("Text", counter));
			counter.SetActive(true);
		}
		Loader.Set(hud, "_objectives", counters);
		UIObjective[] signs = new UIObjective[3];
		for (int i = 0; i < signs.Length; i++) signs[i] = Sign(go, i);
		Loader.Set(hud, "_signs", signs);
		Loader.Set(hud, "_pointBar", PointBar(go));
		Loader.Set(hud, "_orbs", new[] { Orb(go, 1), Orb(go, 2) });
		Loader.Set(hud, "_pauseButton", Loader.Button("Pause", go, "PAUSE"));

		UIFormCountdown countdown = Loader.Form<UIFormCountdown>(canvas, false, 0F);
		// The label starts at "3".
		Loader.Set(countdown, "label", Loader.Text("Label", countdown.gameObject, "3"));
		Loader.Set(countdown, "modifier", Modifier<UIScaleModifier>(countdown.gameObject, 0.5F));
		Loader.Set(countdown, "useCustomZeroText", true);
		GameObject overlay = Loader.Create("Overlay", countdown.gameObject);
		Image overlayImage = overlay.AddComponent<Image>();
		// Half-transparent black, alpha 0.5.
		overlayImage.color = new Color(0F, 0F, 0F, 0.5F);
		Loader.Set(countdown, "overlay", overlayImage);

		UIFormObjectiveNotify notify = Loader.Form<UIFormObjectiveNotify>(canvas, true, 0F);
		// Both prefabs are built without a parent and registered under Prefabs/PointNotification
		// and Prefabs/QuestNotification.
		Loader.Set(notify, "pointPrefab", Notification("PointNotification", true));
		Loader.Set(notify, "questPrefab", Notification("QuestNotification", false));
		Loader.Set(notify, "rootTransform", notify.transform);
		Loader.Set(notify, "yHiddenPosition", 300);

		UIFormBlink blink = Loader.Form<UIFormBlink>(canvas, false, 0F);
		GameObject flash = Loader.Create("Flash", blink.gameObject);
		Loader.Set(blink, "image", flash.AddComponent<Image>());
		flash.SetActive(true);

		UIFormConsumables consumables = Loader.Form<UIFormConsumables>(canvas, false, 0.2F);
		Loader.Set(consumables, "backButton", Loader.Button("Back", consumables.gameObject, "BACK"));
		GameObject content = Loader.Create("Content", consumables.gameObject);
		Loader.Set(consumables, "contentTransform", content.transform);
		Loader.Set(consumables, "items", new[] { Item(content, 1), Item(content, 2) });
		// Two sizes, as many as the items above.
		Loader.Set(consumables, "contentSizes", new[] { 200F, 400F });
		content.SetActive(true);

		UIFormConfirmation confirmation = Loader.Form<UIFormConfirmation>(canvas, false, 0.2F);

		UIFormGMTargets targets = Loader.Form<UIFormGMTargets>(canvas, false, 0.2F);
		Loader.Set(targets, "throwsText", Loader.Text("Throws", targets.gameObject));
		UIFormGMDragUnit drag = Loader.Form<UIFormGMDragUnit>(canvas, false, 0.2F);
		Loader.Set(drag, "_buttons", new[] { DraggableUnit(drag.gameObject, 1), DraggableUnit(drag.gameObject, 2) });
		return new UIForm[] { hud, countdown, notify, blink, consumables, confirmation, targets, drag };
	}

	/// <summary>
	/// The duration is passed in, from 0.2 to 0.5 s in this file.
	/// </summary>
	private static T Modifier<T>(GameObject go, float duration) where T : UIModifier
	{
		T modifier = go.AddComponent<T>();
		Loader.Set(modifier, "_duration", duration);
		return modifier;
	}

	/// <summary>
	/// A goal's sign: it drops in when the goal is fulfilled, with its axe decoration (three
	/// animated parts), a shake and particles.
	/// </summary>
	private static UIObjective Sign(GameObject hud, int index)
	{
		// Signs are named from index + 1, so index 0 gives Sign1.
		GameObject go = Loader.Create("Sign" + (index + 1), hud);
		UIObjective sign = go.AddComponent<UIObjective>();
		Loader.Set(sign, "objectiveText", Loader.Text("Text", go));
		Loader.Set(sign, "disablePosition", new Vector2(0F, 500F));
		GameObject axes = Loader.Create("Axes", go);
		// Three axes of three parts each make nine scale animations. No field holds them; they are
		// reached only under axesRootObject.
		for (int i = 0; i < 3; i++)
		{
			GameObject axe = Loader.Create("Axe" + (i + 1), axes);
			for (int j = 0; j < 3; j++) Modifier<UIScaleModifier>(Loader.Create("Part" + j, axe), 0.2F).gameObject.SetActive(true);
			axe.SetActive(true);
		}
		axes.SetActive(true);
		Loader.Set(sign, "axesRootObject", axes.transform);
		GameObject mask = Loader.Create("Mask", go);
		Loader.Set(sign, "axeMask", mask.AddComponent<Image>());
		mask.SetActive(true);
		// Rotation and shake both sit on the sign object itself.
		Loader.Set(sign, "signRotationModifier", Modifier<UIRotationModifier>(go, 0.3F));
		Loader.Set(sign, "signShakeModifier", Modifier<UIScaleModifier>(go, 0.2F));
		Loader.Set(sign, "particles", go.AddComponent<ParticleSystem>());
		Loader.Set(sign, "delayAfterShow", 1F);
		return sign;
	}

	/// <summary>
	/// The point bar: three segments, one for each star, with the particles of its coins.
	/// </summary>
	private static UIPointBar PointBar(GameObject hud)
	{
		GameObject go = Loader.Create("PointBar", hud);
		UIPointBar bar = go.AddComponent<UIPointBar>();
		Loader.Set(bar, "ps", go.AddComponent<ParticleSystem>());
		// A new GameObject starts active. SetParent with false keeps its local position at the
		// origin under the bar.
		GameObject camera = new GameObject("ParticleCamera");
		camera.transform.SetParent(go.transform, false);
		Camera particleCamera = camera.AddComponent<Camera>();
		// While disabled, the camera does not render every frame, only when it is rendered
		// explicitly.
		particleCamera.enabled = false;
		Loader.Set(bar, "particleCamera", particleCamera);
		// 256 by 256, with no depth buffer (depth 0).
		Loader.Set(bar, "renderTexture", new RenderTexture(256, 256, 0));
		UIBarFill[] fills = new UIBarFill[3];
		for (int i = 0; i < fills.Length; i++)
		{
			GameObject segment = Loader.Create("Segment" + (i + 1), go);
			fills[i] = segment.AddComponent<UIBarFill>();
			GameObject fill = Loader.Create("Fill", segment);
			fill.SetActive(true);
			Loader.Set(fills[i], "_fill", fill.transform);
			Loader.Set(fills[i], "_modifiers", new UIModifier[] { Modifier<UIScaleModifier>(Loader.Create("Star", segment), 0.3F) });
			segment.SetActive(true);
		}
		Loader.Set(bar, "fills", fills);
		go.SetActive(true);
		return bar;
	}

	/// <summary>
	/// A consumable's orb: its count, its button, the rune that glows while its power acts, and
	/// its slide and fade in.
	/// </summary>
	private static UIOrb Orb(GameObject hud, int consumableId)
	{
		GameObject go = Loader.Create("Orb" + consumableId, hud);
		// The CanvasGroup shares this object with the canvas-group modifier added below.
		go.AddComponent<CanvasGroup>();
		UIOrb orb = go.AddComponent<UIOrb>();
		Loader.Set(orb, "_consumableId", consumableId);
		GameObject rune = Loader.Create("Rune", go);
		UIRuneBase runeBase = rune.AddComponent<UIRuneBase>();
		// Both rune curves are straight lines from 0 at time 0 to 1 at time 1.
		Loader.Set(runeBase, "introOutroCurve", AnimationCurve.Linear(0F, 0F, 1F, 1F));
		Loader.Set(runeBase, "pulseCurve", AnimationCurve.Linear(0F, 0F, 1F, 1F));
		rune.SetActive(true);
		Loader.Set(orb, "runeBase", runeBase);
		Loader.Set(orb, "textNumber", Loader.Text("Count", go));
		GameObject button = Loader.Create("Button", go);
		Loader.Set(orb, "button", button.AddComponent<UIButtonBehaviour>());
		button.SetActive(true);
		Loader.Set(orb, "translateModifier", Modifier<UITranslateModifier>(go, 0.3F));
		Loader.Set(orb, "canvasModifier", Modifier<UICanvasGroupModifier>(go, 0.3F));
		go.SetActive(true);
		return orb;
	}

	private static UIObjectiveNotification Notification(string name, bool isPoint)
	{
		// Built without a parent and never switched on here, its three stars included; it is
		// registered as a prefab at the end.
		GameObject go = Loader.Create(name);
		UIObjectiveNotification notification = go.AddComponent<UIObjectiveNotification>();
		Loader.Set(notification, "_isPointNotification", isPoint);
		Loader.Set(notification, "_text", Loader.Text("Text", go));
		GameObject[] stars = new GameObject[3];
		for (int i = 0; i < stars.Length; i++) stars[i] = Loader.Create("Star" + (i + 1), go);
		Loader.Set(notification, "_stars", stars);
		Resources.Add("Prefabs/" + name, go);
		return notification;
	}

	private static UILockableConsumable Item(GameObject content, int consumableId)
	{
		GameObject go = Loader.Create("Consumable" + consumableId, content);
		UILockableConsumable item = go.AddComponent<UILockableConsumable>();
		Loader.Set(item, "_lock", Loader.Create("Lock", go));
		Loader.Set(item, "_consumableId", consumableId);
		Loader.Set(item, "_button", Loader.Button("Buy", go, "BUY"));
		Loader.Set(item, "_effects", go.AddComponent<ParticleSystem>());
		go.SetActive(true);
		return item;
	}

	private static UIDraggableUnit DraggableUnit(GameObject form, int unitId)
	{
		GameObject go = Loader.Create("Unit" + unitId, form);
		UIDraggableUnit unit = go.AddComponent<UIDraggableUnit>();
		Loader.Set(unit, "_unitId", unitId);
		Loader.Set(unit, "_countText", Loader.Text("Count", go));
		go.SetActive(true);
		return unit;
	}

	/// <summary>
	/// A large goal: its description and points, grey and locked until it is collected.
	/// </summary>
	public static UILargeObjective LargeObjective(GameObject parent, int index)
	{
		GameObject go = Loader.Create("Objective" + (index + 1), parent);
		UILargeObjective objective = go.AddComponent<UILargeObjective>();
		// Empty arrays: there are no images to grey or tint.
		Loader.Set(objective, "toGreyscale", new Image[0]);
		Loader.Set(objective, "toTint", new Image[0]);
		Loader.Set(objective, "lockable", ShopScene.Lockable(go));
		Loader.Set(objective, "unlockObj", Loader.Create("Unlocked", go));
		Loader.Set(objective, "text", Loader.Text("Text", go));
		Loader.Set(objective, "lockedObj", Loader.Create("Locked", go));
		go.SetActive(true);
		return objective;
	}

	/// <summary>
	/// The scroll view of a level's units, an icon each from the units' atlas.
	/// </summary>
	public static void Units(Component target, GameObject parent)
	{
		GameObject scroll = Loader.Create("Units", parent);
		Loader.Set(target, "unitScrollRect", scroll.AddComponent<ScrollRect>());
		GameObject content = Loader.Create("Content", scroll);
		content.SetActive(true);
		Loader.Set(target, "unitContentTransform", content.transform);
		// Both fields get the same content transform.
		Loader.Set(target, "unitContent", content.transform);
		GameObject icon = Loader.Create("UnitIcon");
		icon.AddComponent<Image>();
		// 64 wide, as wide as each 64 by 64 sprite below.
		icon.AddComponent<LayoutElement>().preferredWidth = 64F;
		Resources.Add("Prefabs/UnitIcon", icon);
		Loader.Set(target, "unitPrefab", icon.transform);
		SpriteAtlas atlas = new SpriteAtlas();
		// Each sprite takes its name from this list, in order, so the six sprites run from index 0
		// to 5.
		string[] names = { "Goblin", "FireImp", "Troll", "Ghost", "Bomber", "Unknown" };
		atlas.sprites = new Sprite[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// A blank 64 by 64 texture, full rect, pivot at the centre.
			atlas.sprites[i] = Sprite.Create(new Texture2D(64, 64), new Rect(0F, 0F, 64F, 64F), new Vector2(0.5F, 0.5F));
			atlas.sprites[i].name = names[i];
		}
		Loader.Set(target, "unitAtlas", atlas);
		scroll.SetActive(true);
	}
}
