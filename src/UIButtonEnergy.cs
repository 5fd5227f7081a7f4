using UnityEngine;

/// <summary>
/// A replay button that shows the energy a replay costs: the energy icon while the level
/// requires energy, empty while the player has none. Using it plays the energy flying off;
/// refilling shows it again.
/// </summary>
public class UIButtonEnergy : UIButtonBehaviour
{
	[SerializeField, Header("Energy")]
	private GameObject _energyIcon;
	[SerializeField]
	private GameObject _emptyIcon;
	[SerializeField]
	private UIModifier _useModifier;

	public void Set(bool requiresEnergy, bool hasEnergy)
	{
		_energyIcon.SetActive(requiresEnergy);
		_emptyIcon.SetActive(requiresEnergy && !hasEnergy);
		_useModifier.Reset();
	}

	public void Use()
	{
		_useModifier.Reset();
		_useModifier.Go();
	}

	public void Refill()
	{
		_emptyIcon.SetActive(false);
		_useModifier.Reset();
	}

	public bool IsAnimating()
	{
		return _useModifier.IsAnimating;
	}
}
