using UnityEngine;

/// <summary>
/// A component with one instance: the first that wakes, or the first active one found before any
/// has woken. A later copy does not replace it.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Object.FindObjectOfType<T>();
			}
			return instance;
		}
	}

	protected virtual void Awake()
	{
		if (instance == null)
		{
			instance = (T)this;
		}
	}

	/// <summary>
	/// Keeps this instance for the whole run; a later copy destroys itself and answers false.
	/// </summary>
	protected bool KeepForRun()
	{
		if (Instance != this)
		{
			Destroy(gameObject);
			return false;
		}

		DontDestroyOnLoad(gameObject);
		return true;
	}

	protected virtual void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
