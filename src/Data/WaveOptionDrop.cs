using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// The wave option that decides item drops: each kill is a sample for each element, and an
	/// element that drops gives its item; the final elements count only the kills of the last
	/// wave.
	/// </summary>
	[Serializable]
	public class WaveOptionDrop : WaveOption
	{
		[SerializeField] private WODElement[] _elements = new WODElement[0];
		[SerializeField] private WODElement[] _finalElements = new WODElement[0];

		public WODElement[] Elements { get { return _elements; } }

		/// <summary>
		/// Takes on the other option's elements as well.
		/// </summary>
		public void Merge(WaveOptionDrop other)
		{
			_elements = Join(_elements, other._elements);
			_finalElements = Join(_finalElements, other._finalElements);
		}

		public override void Clear()
		{
			ForEach(element => element.Clear());
		}

		public override void Setup(WaveLoaded[] waves)
		{
			for (int i = 0; i < _elements.Length; i++)
			{
				_elements[i].Setup(i, false);
			}
			for (int i = 0; i < _finalElements.Length; i++)
			{
				_finalElements[i].Setup(i, true);
			}
		}

		public override void Restart(WaveLoaded[] waves)
		{
			Clear();
			Setup(waves);
		}

		/// <summary>
		/// A kill: each element counts it, and those that drop give their item and rearm.
		/// </summary>
		public void AddKill(bool isLastWave)
		{
			Sample(_elements);
			if (isLastWave)
			{
				Sample(_finalElements);
			}
		}

		private static void Sample(WODElement[] elements)
		{
			foreach (WODElement element in elements)
			{
				element.AddSample();
				if (element.Evaluate())
				{
					Give(element, element.GetDropCount());
					element.Next();
				}
			}
		}

		private static void Give(WODElement element, int count)
		{
			WODElementConsumable consumable = element as WODElementConsumable;
			if (element.Type == EDropType.Consumable && consumable != null)
			{
				DataStorage.Consumables.Get(consumable.ConsumableId).AddItems(count);
			}
			else if (element.Type == EDropType.Coins)
			{
				Prefs.AddSoftCurrency(count);
			}
		}

		private void ForEach(Action<WODElement> action)
		{
			Array.ForEach(_elements, action);
			Array.ForEach(_finalElements, action);
		}

		private static WODElement[] Join(WODElement[] a, WODElement[] b)
		{
			WODElement[] joined = new WODElement[a.Length + b.Length];
			a.CopyTo(joined, 0);
			b.CopyTo(joined, a.Length);
			return joined;
		}
	}
}
