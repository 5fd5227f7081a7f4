using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the UI objects that the tests need, the way a scene would hold them.
/// </summary>
public static class Widgets
{
	/// <summary>
	/// The UI manager and the audio controller.
	/// </summary>
	public static UIAudioController Managers()
	{
		new GameObject("UIManager").AddComponent<UIManager>();
		return MainScene.BuildAudio();
	}

	public static T Modifier<T>(GameObject go, float duration, float delay = 0F) where T : UIModifier
	{
		T modifier = go.AddComponent<T>();
		Loader.Set(modifier, "_duration", duration);
		Loader.Set(modifier, "_delay", delay);
		return modifier;
	}

	/// <summary>
	/// A hidden form of type T that scales in to show and out to hide, with a button on it.
	/// </summary>
	public static T Form<T>(out UIButton button) where T : UIForm
	{
		GameObject go = Loader.Create(typeof(T).Name);
		T form = go.AddComponent<T>();
		UIScaleModifier show = Modifier<UIScaleModifier>(go, 0.3F);
		Loader.Set(show, "_from", Vector3.zero);
		Loader.Set(form, "_showModifiers", new[] { new UIForm.VModifier { modifier = show } });
		Loader.Set(form, "_hideModifiers", new[] { new UIForm.VModifier { modifier = show, isReverse = true } });
		Loader.Set(form, "_isVisible", false);
		GameObject buttonObject = Loader.Create("Button", go);
		button = buttonObject.AddComponent<UIButton>();
		buttonObject.SetActive(true);
		go.SetActive(true);
		EngineLoop.Run(1, 0.02F);
		return form;
	}
}
