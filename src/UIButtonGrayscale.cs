/*
 * Extends UIButton so the interactable state drives a _Scale material value: 1 when interactable,
 * 0 when not.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UIButtonGrayscale : UIButton
{
	private Material material = null;

	public override bool interactable
	{
		get { return base.interactable; }
		set
		{
			base.interactable = value;

			if(material != null)
			{
				material.SetFloat("_Scale", value ? 1.0f : 0.0f);
			}
		}
	}

	protected override void Awake()
	{
		base.Awake();

		Image image = GetComponent<Image>();
		if(image != null)
		{
			// This copy belongs to this button, so _Scale changes don't touch the shared material;
			// OnDestroy frees it.
			material = new Material(image.material);
			image.material = material;

			material.SetFloat("_Scale", interactable ? 1.0f : 0.0f);
		}
	}

	private void OnDestroy()
	{
		if(material != null)
		{
			Destroy(material);
		}
	}
}
