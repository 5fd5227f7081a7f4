using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the UI objects that the tests need, the way a scene would hold them.
/// </summary>
public static class Widgets
{
	/// <summary>
	/// An inactive object under the parent; the caller sets its fields, then activates it.
	/// </summary>
	public static GameObject Child(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>
	/// The UI manager and the audio controller, with a clip for each sound.
	/// </summary>
	public static UIAudioController Managers()
	{
		new GameObject("UIManager").AddComponent<UIManager>();
		GameObject audio = Child("Audio");
		UIAudioController controller = audio.AddComponent<UIAudioController>();
		Scene.Set(controller, "_sfxSource", audio.AddComponent<AudioSource>());
		Scene.Set(controller, "_ambienceSource", audio.AddComponent<AudioSource>());
		AudioClip[] clips = new AudioClip[9];
		for (int i = 1; i < clips.Length; i++) clips[i] = AudioClip.Create(((EAudioClip)i).ToString(), 44100, 1, 44100, false);
		Scene.Set(controller, "_clips", clips);
		audio.SetActive(true);
		return controller;
	}

	public static T Modifier<T>(GameObject go, float duration, float delay = 0F) where T : UIModifier
	{
		T modifier = go.AddComponent<T>();
		Scene.Set(modifier, "_duration", duration);
		Scene.Set(modifier, "_delay", delay);
		return modifier;
	}

	/// <summary>
	/// A hidden form of type T that scales in to show and out to hide, with a button on it.
	/// </summary>
	public static T Form<T>(out UIButton button) where T : UIForm
	{
		GameObject go = Child(typeof(T).Name);
		T form = go.AddComponent<T>();
		UIScaleModifier show = Modifier<UIScaleModifier>(go, 0.3F);
		Scene.Set(show, "_from", Vector3.zero);
		Scene.Set(form, "_showModifiers", new[] { new UIForm.VModifier { modifier = show } });
		Scene.Set(form, "_hideModifiers", new[] { new UIForm.VModifier { modifier = show, isReverse = true } });
		Scene.Set(form, "_isVisible", false);
		GameObject buttonObject = Child("Button", go);
		button = buttonObject.AddComponent<UIButton>();
		buttonObject.SetActive(true);
		go.SetActive(true);
		EngineLoop.Run(1, 0.02F);
		return form;
	}
}
