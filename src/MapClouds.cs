/*
 * Full-screen effect that blits the camera image through material, and is kept off wherever image
 * effects are unsupported.
 */
using UnityEngine;

public class MapClouds : MonoBehaviour
{
	public Material material;

	private void Awake()
	{
		if (SystemInfo.supportsImageEffects == false)
		{
			SetEnabled(false);
		}
	}

	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination, material);
	}

	public void SetEnabled(bool enable)
	{
		this.enabled = enable && SystemInfo.supportsImageEffects;
	}
}
