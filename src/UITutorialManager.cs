using System;
using UnityEngine;

/// <summary>
/// Plays the game's tutorials by name: each shows its form once, the first time it is asked for.
/// </summary>
public class UITutorialManager : MonoSingleton<UITutorialManager>
{
	[Serializable]
	private class Tutorial
	{
		public string name = string.Empty;
		public UIForm form;
	}

	[SerializeField, Header("Tutorials")]
	private Tutorial[] _tutorials = new Tutorial[0];

	public void Play(string name)
	{
		for (int i = 0; i < _tutorials.Length; i++)
		{
			if (_tutorials[i].name == name && CPlayerPrefs.GetInt("Tutorial" + name) == 0)
			{
				CPlayerPrefs.SetInt("Tutorial" + name, 1);
				_tutorials[i].form.SetVisibility(true);
			}
		}
	}
}
