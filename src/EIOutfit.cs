using UnityEngine;

/// <summary>
/// An outfit's prefab: it dresses a skeleton in the outfit's skin.
/// </summary>
public class EIOutfit : MonoBehaviour
{
	[SerializeField, Header("Skin")]
	private string _skin = "default";

	public void Setup(SkeletonAnimation skeleton)
	{
		skeleton.initialSkinName = _skin;
	}
}
