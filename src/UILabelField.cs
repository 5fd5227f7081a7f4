/*
 * Exposes a title label and a value label as two string properties that read and write the
 * assigned Text components directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILabelField : MonoBehaviour
{
	[SerializeField, Header("References")]
	private Text titleText = null;
	[SerializeField]
	private Text valueText = null;

	public string Title
	{
		get { return titleText.text; }
		set { titleText.text = value; }
	}

	public string Value
	{
		get { return valueText.text; }
		set { valueText.text = value; }
	}
}
