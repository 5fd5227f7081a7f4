using UnityEngine;

/// <summary>
/// Puts the skin's sprites on the skeleton's renderer: attached once the skin is set.
/// </summary>
public class SpineSpriteAttacher : MonoBehaviour
{
	public string AttachedSkin { get; private set; }

	public void Attach()
	{
		AttachedSkin = GetComponent<SkeletonAnimation>().initialSkinName;
	}
}
