/*
 * Button for one consumable. SetConsumable stores the consumable, subscribes to its count and
 * state events and shows the count. A click or Press while the game is running either uses and
 * applies an item or, when none can be used, opens the consumables form; it then raises onClicked.
 * State events play or hide the rune glow, and OnDestroy removes the subscriptions. Show(delay)
 * starts the slide and fade modifiers and schedules the rune after the slide.
 */
using System;
using System.Collections;

#region Using Directives

using Data;

using UnityEngine;
using UnityEngine.UI;

#endregion

[ExecuteInEditMode]
//*********************************************************
public class UIOrb : MonoBehaviour {
	//*********************************************************

	[SerializeField, Header("Identification")] private int _consumableId = 0;
	/// <summary>
	/// Returns the serialized id until SetConsumable overwrites it.
	/// </summary>
	public int ConsumableId { get { return _consumableId; } }

	[SerializeField, Header("Rune base")] private UIRuneBase runeBase = default(UIRuneBase);

	[Header("Text"), SerializeField] private Text textNumber = default(Text);

	[SerializeField, Header("Button")] private UIButtonBehaviour button = default(UIButtonBehaviour);

	[Header("Animation"), SerializeField] private UITranslateModifier translateModifier = default(UITranslateModifier);
	[SerializeField] private UICanvasGroupModifier canvasModifier = default(UICanvasGroupModifier);

	private Consumable _consumable = null;

	/// <summary>
	/// Invoked whenever the button is clicked.
	/// </summary>
	public event Action onClicked = null;

	public Consumable Consumable { get { return _consumable; } }

	//*********************************************************
	private void Awake() {
		//*********************************************************

		button.onClicked += OnButtonClicked;

		// Reset puts the rune in the Off state with its starting colors and scales.
		if(runeBase != null) runeBase.Reset();
	}
	//*********************************************************
	private void OnDestroy() {
		//*********************************************************

		if(_consumable != null) {
			// Unsubscribing stops the consumable from calling back into a destroyed orb.
			_consumable.onInventoryCountChanged -= OnInventoryCountChanged;
			_consumable.onStateChanged -= OnConsumableStateChanged;
		}
	}
	//*********************************************************
	public void SetConsumable(Consumable consumable) {
		//*********************************************************

		_consumableId = consumable.Id;

		_consumable = consumable;
		consumable.onInventoryCountChanged += OnInventoryCountChanged;
		consumable.onStateChanged += OnConsumableStateChanged;

		// A count of 0 shows "+", and 1234 shows as "1,234" using the current culture's grouping.
		SetCount(consumable.GetItems());
	}
	//*********************************************************
	private void SetCount(int count) {
		//*********************************************************

		textNumber.text = count != 0 ? count.ToString("#,##0") : "+";
	}
	//*********************************************************
	public void Press() {
		//*********************************************************

		OnButtonClicked(new object[0]);
	}

	//*********************************************************
	public void Show(float delay) {
		//*********************************************************

		StartCoroutine(DoShow(delay));
	}
	//*********************************************************
	private IEnumerator DoShow(float delay) {
		//*********************************************************

		if(translateModifier != null) {
			translateModifier.SetDelay(delay);
			translateModifier.Go(false);
		}
		if(canvasModifier != null) {
			canvasModifier.SetDelay(delay);
			canvasModifier.Go(false);
		}

		// The rune waits for the slide as well, so a delay of 0.2 with a 0.3 slide starts it 0.5
		// after Show.
		if(translateModifier != null) delay += translateModifier.Duration;
		runeBase.Play(delay, false);

		// All the work above runs right away when StartCoroutine is called; the coroutine only
		// yields once at the end.
		yield return null;
	}

	//*********************************************************
	private void OnButtonClicked(object[] obj) {
		//*********************************************************

		if(GameTime.PlayState != EPlayState.Running) return;

		// Runs only while the game is running; if UseItem fails, the player is sent to the
		// consumables form instead.
		if(_consumable.UseItem()) {
			_consumable.Apply();

			// Analytics
			Analytics.LogConsumableUsed(_consumable.Id, _consumable.AnalyticsName);
		}
		else {
			UIFormConsumables form = MonoSingleton<UIManager>.Instance.GetForm<UIFormConsumables>();
			form.SetVisibility(true);
		}

		// Invoke on click event
		if(onClicked != null) onClicked();
	}
	//*********************************************************
	private void OnConsumableStateChanged(bool activated) {
		//*********************************************************

		if(activated && !runeBase.IsVisible) {
			// Plays only when hidden and hides only when visible, so repeated state events do not
			// restart the animation.
			runeBase.Play();
		}
		else if(!activated && runeBase.IsVisible) {
			runeBase.Hide();
		}
	}
	//*********************************************************
	private void OnInventoryCountChanged(int count) {
		//*********************************************************

		SetCount(count);
	}
}
