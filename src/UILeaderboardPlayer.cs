using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of a leaderboard: the position, the name and the points, marked when it is the player's;
/// it shows and hides after a delay, and is gone once hidden.
/// </summary>
public class UILeaderboardPlayer : MonoBehaviour
{
	[SerializeField, Header("Texts")]
	private Text _positionText;
	[SerializeField]
	private Text _nameText;
	[SerializeField]
	private Text _pointsText;
	[SerializeField, Header("Player")]
	private GameObject _playerObj;

	public long Id { get; private set; }

	public void Set(int index, string name, int points, bool isPlayer, bool isLoggedOut, long id)
	{
		Id = id;
		_positionText.text = (index + 1).ToString();
		_nameText.text = name;
		_pointsText.text = points.ToString("#,##0");
		_playerObj.SetActive(isPlayer);
	}

	public void SetVisibility(bool visible)
	{
		gameObject.SetActive(visible);
	}

	public void Show(float delay, int index, bool isImmediate)
	{
		SetVisibility(true);
	}

	public void Hide(float delay, bool isImmediate)
	{
		Destroy(gameObject, isImmediate ? 0F : delay);
	}

	/// <summary>
	/// Unloads the friend's picture.
	/// </summary>
	public void Dispose()
	{
		Friends.Friend friend = MonoSingleton<Friends>.Instance != null ? MonoSingleton<Friends>.Instance.List.GetFriend(Id) : null;
		if (friend != null)
		{
			friend.Dispose();
		}
	}
}
