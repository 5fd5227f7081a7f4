using UnityEngine;

/// <summary>
/// Shows its lock over an element while the element may not be used.
/// </summary>
public class UILockable : MonoBehaviour
{
	[SerializeField, Header("Lock")]
	private GameObject _lock;

	public void SetLock(bool locked)
	{
		_lock.SetActive(locked);
	}
}
