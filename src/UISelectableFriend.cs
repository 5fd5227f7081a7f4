using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A friend in the friend picker: the name, the picture while it is in view, and the toggle that
/// picks the friend.
/// </summary>
public class UISelectableFriend : MonoBehaviour
{
	[SerializeField, Header("Friend")]
	private Text _nameText;
	[SerializeField]
	private Image _picture;
	[SerializeField]
	private Toggle _selectedToggle;
	[SerializeField]
	private RectTransform _rtTransform;

	public long Id { get; private set; }
	public bool ImageLoadedInMap { get; set; }
	public Toggle SelectedToggle { get { return _selectedToggle; } }
	public RectTransform RtTransform { get { return _rtTransform; } }

	public void Setup(long id, string name, bool imageLoadedInMap)
	{
		Id = id;
		ImageLoadedInMap = imageLoadedInMap;
		_nameText.text = name;
	}

	/// <summary>
	/// Loads the picture and shows it.
	/// </summary>
	public void SetVisible()
	{
		Friends.Friend friend = MonoSingleton<Friends>.Instance.List.GetFriend(Id);
		if (friend.Texture == null)
		{
			friend.LoadImage();
		}
		_picture.sprite = Sprite.Create(friend.Texture, new Rect(0F, 0F, friend.Texture.width, friend.Texture.height), new Vector2(0.5F, 0.5F));
	}

	/// <summary>
	/// Drops the picture, and unloads it unless the map shows it.
	/// </summary>
	public void SetInvisible()
	{
		_picture.sprite = null;
		if (!ImageLoadedInMap)
		{
			MonoSingleton<Friends>.Instance.List.GetFriend(Id).Dispose();
		}
	}
}
