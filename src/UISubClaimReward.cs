using System;
using System.Collections;
using Data;
using UnityEngine;

/// <summary>
/// The end form's reward page: the level's goals with their stars; each goal fulfilled and not
/// yet collected is claimed with a tap, or all at once, for its reward. When none is left to
/// claim, the page is done.
/// </summary>
public class UISubClaimReward : MonoBehaviour
{
	[SerializeField, Header("References")]
	private CanvasGroup _group;
	[SerializeField, Header("Objectives")]
	private UIEndGameObjective[] _objectives = new UIEndGameObjective[0];
	[SerializeField, Header("Animation")]
	private float _duration = 1F;

	public Action onCompleted;

	private Objective[] shown = new Objective[0];
	private Objective[] claimable = new Objective[0];

	public bool IsVisible { get { return gameObject.activeSelf; } }

	private void Awake()
	{
		for (int i = 0; i < _objectives.Length; i++)
		{
			_objectives[i].Button.onClicked += OnObjectiveClicked;
		}
	}

	public void Setup(Objective[] objectives, int points, bool success)
	{
		shown = objectives;
		claimable = Array.FindAll(objectives, o => o.IsFulfilled() && !o.IsCollected && o.IsUnlocked);
		for (int i = 0; i < _objectives.Length; i++)
		{
			bool isShown = i < objectives.Length;
			_objectives[i].gameObject.SetActive(isShown);
			if (isShown)
			{
				_objectives[i].Setup(objectives[i], true, Array.IndexOf(claimable, objectives[i]) >= 0);
			}
		}
	}

	/// <summary>
	/// Claims every goal that is left to claim.
	/// </summary>
	public void ClaimAll()
	{
		foreach (Objective objective in claimable)
		{
			Claim(objective);
		}
	}

	public void SetVisibility(float delay, bool visible, bool isForced = false)
	{
		StopAllCoroutines();
		if (isForced)
		{
			gameObject.SetActive(visible);
			_group.alpha = visible ? 1F : 0F;
			return;
		}

		gameObject.SetActive(true);
		StartCoroutine(DoFade(delay, visible));
	}

	private IEnumerator DoFade(float delay, bool visible)
	{
		yield return new WaitForSeconds(delay);
		float from = _group.alpha;
		for (float time = 0F; time < 1F; )
		{
			time = Mathf.Clamp01(time + Time.deltaTime / _duration);
			_group.alpha = Mathf.Lerp(from, visible ? 1F : 0F, time);
			yield return null;
		}
		gameObject.SetActive(visible);
	}

	private void OnObjectiveClicked(object[] parameters)
	{
		Claim((Objective)parameters[1]);
	}

	/// <summary>
	/// Collects the goal and gives its reward, once.
	/// </summary>
	private void Claim(Objective objective)
	{
		if (!objective.Collect())
		{
			return;
		}

		Prefs.AddSoftCurrency(objective.Reward);
		_objectives[Array.IndexOf(shown, objective)].SetButtonEnabled(false);
		claimable = Array.FindAll(claimable, o => !o.IsCollected);
		if (claimable.Length == 0 && onCompleted != null)
		{
			onCompleted();
		}
	}
}
