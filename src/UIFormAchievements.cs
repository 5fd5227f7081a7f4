using UnityEngine;

/// <summary>
/// The achievements, a row each, and the game-services content.
/// </summary>
public class UIFormAchievements : UIForm
{
	[SerializeField, Header("Rows")]
	private UIAchievement[] _rows = new UIAchievement[0];

	/// <summary>
	/// Sets the rows each time the form shows.
	/// </summary>
	protected override void Show(bool immediately)
	{
		Data.Achievement[] achievements = MonoSingleton<AchievementManager>.Instance.Achievements;
		for (int i = 0; i < _rows.Length && i < achievements.Length; i++)
		{
			_rows[i].Set(achievements[i]);
		}
		base.Show(immediately);
	}
}
