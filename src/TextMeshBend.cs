using UnityEngine;

/// <summary>
/// A text laid along a bend; it keeps the text it shows.
/// </summary>
public class TextMeshBend : MonoBehaviour
{
	[SerializeField, Header("Text")]
	private string _text = string.Empty;

	public string Text { get { return _text; } }

	public void SetText(string text)
	{
		_text = text;
	}
}
