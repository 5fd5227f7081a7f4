using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The banner over the end of a level: its text on the banner of the index (0 success, 1
/// failure).
/// </summary>
public class UIBanner : MonoBehaviour
{
	[SerializeField, Header("Banner")]
	private Text _text;
	[SerializeField]
	private GameObject[] _banners = new GameObject[0];

	public void Set(string text, int index)
	{
		_text.text = text;
		for (int i = 0; i < _banners.Length; i++)
		{
			_banners[i].SetActive(i == index);
		}
	}
}
