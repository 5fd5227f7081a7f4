// Plain stand-in for the Spine runtime's SkeletonAnimation: it holds the skin it is given and
// plays nothing.
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
	public string initialSkinName = "default";
}
