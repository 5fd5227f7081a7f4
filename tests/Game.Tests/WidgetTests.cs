/*
 * Builds single forms, modifiers and small UI parts through Widgets and Loader, sets their
 * serialized fields by name, and checks the results after stepping frames at fixed time steps.
 * Widgets.Form returns a hidden form whose show modifier scales it from zero over 0.3 s, and whose
 * hide plays that same modifier in reverse. Button sounds are read from the first AudioSource on
 * the managers object, which the constructor creates after Scene.Clear, so each test starts with
 * an empty sound list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Forms show and hide through their modifiers, buttons click, and the small UI parts set
/// what they set.
/// </summary>
public class WidgetTests
{
	/// <summary>
	/// Button clicks play their sounds here; Played lists them in order.
	/// </summary>
	private readonly AudioSource sfx;

	public WidgetTests()
	{
		Scene.Clear();
		sfx = Widgets.Managers().GetComponents<AudioSource>()[0];
	}

	[Fact]
	public void FormShowsTakesClicksAndHides()
	{
		UIButton button;
		UIForm form = Widgets.Form<UIForm>(out button);
		int clicks = 0;
		button.onClicked += parameters => clicks++;
		Assert.False(form.gameObject.activeSelf);

		form.SetVisibility(true);
		Assert.True(form.gameObject.activeSelf);
		button.Click();
		// A click made while the form is still scaling in is not counted.
		Assert.Equal(0, clicks);
		// 20 × 0.02 s = 0.4 s, which is longer than the 0.3 s show, so the form reaches full scale
		// and takes input.
		EngineLoop.Run(20, 0.02F);
		Assert.True(form.IsInputEnabled);
		Assert.Equal(Vector3.one, form.transform.localScale);

		button.Click();
		button.interactable = false;
		button.Click();
		Assert.Equal(1, clicks);
		// Only the first click counts; the click made while the button is not interactable plays
		// UIButtonInactive instead.
		Assert.Equal(new[] { "UIButton", "UIButtonInactive" }, sfx.Played);

		form.SetVisibility(false);
		Assert.False(form.IsInputEnabled);
		// Hiding turns input off at once and runs the reversed scale, which ends at zero with the
		// object inactive.
		Assert.True(form.IsAnimating());
		EngineLoop.Run(20, 0.02F);
		Assert.False(form.gameObject.activeSelf);
		Assert.Equal(Vector3.zero, form.transform.localScale);
	}

	[Fact]
	public void ManagerFindsFormsAndSwitchesTheirInput()
	{
		UIButton button;
		UIForm form = Widgets.Form<UIForm>(out button);
		UIFormMainOverlay overlay = Widgets.Form<UIFormMainOverlay>(out button);
		UIManager manager = MonoSingleton<UIManager>.Instance;

		Assert.Same(overlay, UIManager.Instance.GetForm<UIFormMainOverlay>());
		Assert.False(manager.IsRenderedAfter<UIForm>());
		overlay.SetVisibility(true, true);
		// Showing the overlay puts it after the plain form in render order; the manager's input
		// switch then reaches only the visible overlay.
		Assert.True(manager.IsRenderedAfter<UIForm>());
		Assert.False(manager.IsRenderedAfter<UIFormMainOverlay>());

		manager.SetInputEnabled(false);
		Assert.False(overlay.IsInputEnabled);
		manager.SetInputEnabled(true);
		Assert.True(overlay.IsInputEnabled);
		Assert.False(form.IsInputEnabled);
	}

	[Fact]
	public void ModifiersWaitAnimateReverseAndComplete()
	{
		GameObject go = Loader.Create("Panel");
		CanvasGroup group = go.AddComponent<CanvasGroup>();
		UICanvasGroupModifier fade = Widgets.Modifier<UICanvasGroupModifier>(go, 1F, 0.5F);
		go.SetActive(true);
		List<UIModifier> completed = new List<UIModifier>();
		fade.onComplete = completed.Add;

		fade.Reset();
		// With duration 1 and delay 0.5, Reset puts the alpha at its start, 0.
		Assert.Equal(0F, group.alpha);
		fade.Go();
		EngineLoop.Run(3, 0.1F);
		Assert.Equal(0F, group.alpha);
		// After 3 × 0.1 s, 0.2 s of the 0.5 s delay remains and the alpha has not moved.
		Assert.Equal(0.2F, fade.DelayLeft, 3);
		EngineLoop.Run(7, 0.1F);
		// After 7 more frames the total is 1.0 s: the 0.5 s delay plus 0.5 s of the 1 s fade gives
		// an alpha of 0.5.
		Assert.Equal(0.5F, group.alpha, 3);
		EngineLoop.Run(5, 0.1F);
		Assert.Equal(1F, group.alpha);
		Assert.False(fade.IsAnimating);
		// After 1.5 s the fade is complete, and onComplete has fired once.
		Assert.Single(completed);

		fade.Go(0F, true);
		fade.SetPauseState(true);
		EngineLoop.Run(5, 0.1F);
		Assert.Equal(1F, group.alpha);
		fade.SetPauseState(false);
		EngineLoop.Run(3, 0.1F);
		// Played in reverse with no delay, the fade is held at 1 while paused; after 3 unpaused
		// frames, 0.3 s brings it to 0.7.
		Assert.Equal(0.7F, group.alpha, 3);

		fade.Go(true, true);
		Assert.Equal(0F, group.alpha);
		// This Go is expected to jump straight to the reversed end, alpha 0, and to count as a
		// second completion.
		Assert.Equal(2, completed.Count);
	}

	[Fact]
	public void PingPongRunsUntilReset()
	{
		GameObject go = Loader.Create("Chest");
		UIPingPongModifier bob = Widgets.Modifier<UIPingPongModifier>(go, 1F);
		Loader.Set(bob, "_to", new Vector3(0, 10, 0));
		go.SetActive(true);
		bool completed = false;
		bob.onComplete = modifier => completed = true;

		bob.Go();
		EngineLoop.Run(15, 0.1F);
		// 15 × 0.1 s = 1.5 s: up to y = 10 in 1 s, then halfway back, which gives 5; the modifier
		// keeps going and never completes.
		Assert.Equal(5F, go.transform.localPosition.y, 3);
		Assert.True(bob.IsAnimating);
		Assert.False(completed);
		bob.Reset();
		// Only Reset stops the ping-pong.
		Assert.False(bob.IsAnimating);
	}

	[Fact]
	public void ButtonBehaviourClicksWithItsFormAndSwapsMaterials()
	{
		UIButton unused;
		UIForm form = Widgets.Form<UIForm>(out unused);
		form.SetVisibility(true, true);
		GameObject go = Loader.Create("Play", form.gameObject);
		UIButtonBehaviour button = go.AddComponent<UIButtonBehaviour>();
		Image image = Loader.Create("Icon", go).AddComponent<Image>();
		Material disabled = new Material(Shader.Find("UI/Grayscale"));
		Loader.Set(button, "graphics", new Graphic[] { image });
		Loader.Set(button, "disabledMaterial", disabled);
		go.SetActive(true);
		int clicks = 0;
		button.onClicked += parameters => clicks++;

		// Adding the behaviour is expected to add an EmptyGraphic as well.
		Assert.NotNull(go.GetComponent<EmptyGraphic>());
		button.onClick.Invoke();
		form.SetInputEnabled(false);
		button.onClick.Invoke();
		// The second click, made while the form's input is off, is ignored and plays no sound.
		Assert.Equal(1, clicks);
		Assert.Equal(new[] { "UIButton" }, sfx.Played);

		button.interactable = false;
		// Turning interactable off puts disabledMaterial on the listed graphics; turning it on
		// brings back the default.
		Assert.Same(disabled, image.material);
		button.interactable = true;
		Assert.Same(Graphic.DefaultMaterial, image.material);

		((RectTransform)go.transform).sizeDelta = new Vector2(200, 100);
		button.OnPointerDown();
		Assert.Equal(0.95F, go.transform.localScale.x, 3);
		// Pressing a 200×100 button scales it to 0.95 × 0.9, which matches shrinking each side by
		// 10 units: 190/200 and 90/100.
		Assert.Equal(0.9F, go.transform.localScale.y, 3);
		button.OnPointerUp();
		Assert.Equal(Vector3.one, go.transform.localScale);
	}

	[Fact]
	public void GrayscaleButtonSetsItsOwnMaterial()
	{
		GameObject go = Loader.Create("Shop");
		Image image = go.AddComponent<Image>();
		UIButtonGrayscale button = go.AddComponent<UIButtonGrayscale>();
		go.SetActive(true);

		Assert.NotSame(Graphic.DefaultMaterial, image.material);
		// The grayscale button makes its own material, with _Scale at 1 when enabled and 0 when
		// disabled.
		Assert.Equal(1F, image.material.GetFloat("_Scale"));
		button.interactable = false;
		Assert.Equal(0F, image.material.GetFloat("_Scale"));
	}

	[Fact]
	public void SmallPartsSetWhatTheyAreGiven()
	{
		GameObject canvas = Loader.Create("Canvas");
		canvas.AddComponent<Canvas>();
		((RectTransform)canvas.transform).sizeDelta = new Vector2(1000, 500);
		GameObject fillObject = Loader.Create("Fill", canvas);
		UIFill fill = fillObject.AddComponent<UIFill>();
		Loader.Set(fill, "canvas", canvas.GetComponent<Canvas>());
		Loader.Set(fill, "size", new Vector2(100, 100));
		fillObject.SetActive(true);
		fill.Refresh();
		// A 100×100 fill on a 1000×500 canvas is expected at 1000×1000, matching a scale of 10
		// taken from the larger ratio, 1000/100.
		Assert.Equal(new Vector2(1000, 1000), ((RectTransform)fillObject.transform).sizeDelta);

		GameObject flareObject = Loader.Create("Flare", canvas);
		UIFlarePosition flare = flareObject.AddComponent<UIFlarePosition>();
		Loader.Set(flare, "originalAnchoredPosition", new Vector2(10, 10));
		Loader.Set(flare, "originalSize", new Vector2(20, 20));
		Loader.Set(flare, "originalParentSize", new Vector2(500, 500));
		flare.Refresh();
		// The canvas is 1000×500 against an original parent of 500×500: x scales by 2 and y by 1,
		// so (10, 10) becomes (20, 10), and the size doubles from 20 to 40.
		Assert.Equal(new Vector2(20, 10), ((RectTransform)flareObject.transform).anchoredPosition);
		Assert.Equal(new Vector2(40, 40), ((RectTransform)flareObject.transform).sizeDelta);

		GameObject cut = Loader.Create("Cut");
		Image image = cut.AddComponent<Image>();
		UIImageCutter cutter = cut.AddComponent<UIImageCutter>();
		cut.SetActive(true);
		cutter.normalizedRightValue = 0.25F;
		cutter.normalizedLeftValue = 0.5F;
		// With the right value at 0.25, setting the left value to 0.5 is expected to read back as
		// 0.25, with both checked vertices at x = -25.
		Assert.Equal(0.25F, cutter.normalizedLeftValue);
		Assert.Equal(-25F, image.vertices[2].position.x);
		Assert.Equal(-25F, image.vertices[0].position.x);

		GameObject badge = Loader.Create("Badge");
		UINotification notification = badge.AddComponent<UINotification>();
		Text count = badge.AddComponent<Text>();
		Loader.Set(notification, "notificationText", count);
		Loader.Set(notification, "background", Loader.Create("Background", badge).AddComponent<Image>());
		Loader.Set(notification, "useNumbers", true);
		notification.Show(3);
		// With useNumbers on, Show writes the count as text; Hide disables the text and marks the
		// badge as not visible.
		Assert.Equal("3", count.text);
		Assert.True(count.enabled);
		notification.Hide();
		Assert.False(count.enabled);
		Assert.False(notification.IsVisible);

		GameObject label = Loader.Create("Label");
		Text text = label.AddComponent<Text>();
		text.font = new Font();
		text.fontSize = 20;
		text.text = "GOLD";
		GameObject coin = Loader.Create("Coin", label);
		((RectTransform)coin.transform).sizeDelta = new Vector2(30, 30);
		((RectTransform)coin.transform).anchoredPosition = new Vector2(5, 0);
		UICustomFitter fitter = label.AddComponent<UICustomFitter>();
		Loader.Set(fitter, "text", text);
		Loader.Set(fitter, "elements", new[] { (RectTransform)coin.transform });
		label.SetActive(true);
		// The fitter sizes the label from its text and the 30-wide coin at x = 5, and is expected
		// to give a width of 75.
		Assert.Equal(75F, ((RectTransform)label.transform).sizeDelta.x);
	}

	[Fact]
	public void ContinueTextShowsAtFullAndHidesAtEmpty()
	{
		GameObject go = Loader.Create("Continue");
		go.AddComponent<CanvasGroup>();
		UICanvasGroupModifier fade = Widgets.Modifier<UICanvasGroupModifier>(go, 1F);
		UIContinueText text = go.AddComponent<UIContinueText>();
		Loader.Set(text, "textModifier", fade);
		go.SetActive(true);

		text.DoUpdate(0.5F);
		Assert.False(fade.IsAnimating);
		text.DoUpdate(1F);
		// An update of 0.5 starts nothing; 1 starts the fade; 0 stops it and leaves the alpha at
		// 0.
		Assert.True(fade.IsAnimating);
		text.DoUpdate(0F);
		Assert.False(fade.IsAnimating);
		Assert.Equal(0F, go.GetComponent<CanvasGroup>().alpha);
	}
}
