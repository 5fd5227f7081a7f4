/*
 * Holds the inspector data for one local notification and the delay until it fires. Subclasses
 * override PrepareNotification to compute that delay, and the manager reads these properties to
 * schedule it.
 */
using System;
using UnityEngine;

[Serializable]
public class LocalNotificationElement
{
	public int Id
	{
		get
		{
			return this._id;
		}
	}

	public int SecondsFromNow
	{
		get
		{
			return this._secondsFromNow;
		}
	}

	public string Title
	{
		get
		{
			string result;
			// The stored text serves as both the lookup key and the fallback, and it is returned
			// unchanged if the lookup fails.
			if (Localization.TryGet(this._title, out result, this._title, false))
			{
				return result;
			}
			return this._title;
		}
	}

	public string SubTitle
	{
		get
		{
			string result;
			if (Localization.TryGet(this._subTitle, out result, this._subTitle, false))
			{
				return result;
			}
			return this._subTitle;
		}
	}

	public string SmallIcon
	{
		get
		{
			return this._smallIcon;
		}
	}

	public string LargeIcon
	{
		get
		{
			return this._largeIcon;
		}
	}

	public bool ShouldSet
	{
		get
		{
			return this._shouldSet;
		}
	}

	public void SetSecondsFromNow(int seconds)
	{
		// Any zero or negative delay is stored as -1, which the manager treats as nothing to
		// schedule.
		this._secondsFromNow = -1;
		if (seconds <= 0)
		{
			return;
		}
		this._secondsFromNow = seconds;
	}

	public virtual void SetShouldSet(bool shouldSet)
	{
		this._shouldSet = shouldSet;
	}

	public virtual bool PrepareNotification()
	{
		return false;
	}

	[SerializeField]
	[PALocalization]
	protected string _title;

	[SerializeField]
	[PALocalization]
	protected string _subTitle;

	[SerializeField]
	protected string _smallIcon;

	[SerializeField]
	protected string _largeIcon;

	[SerializeField]
	protected bool _shouldSet;

	[SerializeField]
	[Header("Properties")]
	protected int _id = -1;

	[SerializeField]
	protected int _secondsFromNow = -1;
}
