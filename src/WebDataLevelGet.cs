/*
 * Holds a level's score table: one entry per player with id, name, image, points and rank
 * position.
 */
using System;
using UnityEngine;

/// <summary>
/// The backend's table of a level: the players' points.
/// </summary>
[Serializable]
public class WebDataLevelGet
{
	[Serializable]
	public class Entry
	{
		[SerializeField] private long _id;
		[SerializeField] private string _name = string.Empty;
		[SerializeField] private string _image = string.Empty;
		[SerializeField] private int _points;
		/// <summary>
		/// Stays 0 until SetPosition is called; the four-argument constructor leaves it unset.
		/// </summary>
		[SerializeField] private int _position;

		/// <summary>
		/// Parameterless constructor lets a field-based deserializer build an entry before filling
		/// it.
		/// </summary>
		public Entry()
		{
		}

		public Entry(long id, string name, string image, int points)
		{
			_id = id;
			_name = name;
			_image = image;
			_points = points;
		}

		public long Id { get { return _id; } }
		public string Name { get { return _name; } }
		public int Points { get { return _points; } }
		public int Position { get { return _position; } }

		public void SetName(string name)
		{
			_name = name;
		}

		public void SetPoints(int points)
		{
			_points = points;
		}

		public void SetPosition(int position)
		{
			_position = position;
		}
	}

	[SerializeField] private Entry[] _entries = new Entry[0];

	public WebDataLevelGet(Entry[] entries)
	{
		_entries = entries;
	}

	/// <summary>
	/// Gives out the stored array itself, so entries can be changed in place.
	/// </summary>
	public Entry[] Entries { get { return _entries; } }
}
