/*
 * Sizes the orb background for one to three orbs. SetValue activates the first count slots and
 * applies the matching root size.
 */
using System;

#region Using Directives

using UnityEngine;
using UnityEngine.UI;

#endregion

[ExecuteInEditMode]
//*********************************************************
public class UIOrbBackground : MonoBehaviour {
	//*********************************************************

	[SerializeField] private RectTransform rootTransform = default(RectTransform);

	[Header("Background"), SerializeField, Range(1, 3)]
	private int orbCount = 1;

	[SerializeField] private RectTransform[] slots = new RectTransform[3];
	[SerializeField] private Vector2[] sizes = new Vector2[3];

	//*********************************************************
	public void SetValue(int count) {
		//*********************************************************

		orbCount = count;
		// count must be between 1 and sizes.Length; for example, count 2 uses sizes[1] and
		// activates slots 0 and 1.
		int value = orbCount - 1;
		for(int i = 0; i < slots.Length; ++i) slots[i].gameObject.SetActive(i < count);
		rootTransform.sizeDelta = sizes[value];
	}
}
