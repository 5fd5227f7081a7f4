using UnityEngine;

using Data;

// Gamemode form to drag units
public class UIFormGMDragUnit : UIForm
{
    // Fields
    public System.Action<UIDraggableUnit.EDrag, int, Vector2> onDrag;       // Invoked when a draggable units state changes

    [SerializeField, Header("Buttons")] private UIDraggableUnit[] _buttons = new UIDraggableUnit[0];	// All buttons

    // Properties
    public UIDraggableUnit[] Buttons { get { return _buttons; } }

    // Called on initialize
    protected override void Awake()
    {
        base.Awake();

        // Every entry must be assigned, because Awake dereferences each one without a null check,
        // unlike OnDestroy.
        for(int i = 0; i < _buttons.Length; i++)
        {
            _buttons[i].onDrag += OnDrag;
        }
    }

    // Called when destroyed
    protected override void OnDestroy ()
    {
		base.OnDestroy ();

		// Loop through buttons
		for(int i = 0; i < _buttons.Length; i++)
		{
			UIDraggableUnit unit = _buttons [i];
			if (unit != null)
				unit.onDrag -= OnDrag;
		}
	}
	
    // Sets up this form
    public void Setup (GMUnitDrag.Unit[] units)
    {
        // Hide all buttons by default
        for (int i = 0; i < _buttons.Length; i++)
            _buttons[i].gameObject.SetActive(false);

        // Units whose id matches no button are skipped, and any button not named in units stays
        // hidden.
        for(int i = 0; i < units.Length; i++)
        {
            UIDraggableUnit unit = GetButton(units[i].id);
            if (unit == null)
                continue;

            unit.SetValue(units[i].count);
            unit.gameObject.SetActive(true);
        }
    }

    // Returns the button
    public UIDraggableUnit GetButton(int unitId)
    {
        // Loop through all buttons
        for(int i = 0; i < _buttons.Length; i++)
        {
            // Quickhand
            UIDraggableUnit button = _buttons[i];

            // Return button
            if (button.UnitId == unitId)
                return button;
        }

        // Callers get null when no button has this id; if ids repeat, the first match wins.
        return null;
    }

    // Called when the controller is dragged
    private void OnDrag(UIDraggableUnit.EDrag state, int unitId, Vector2 position)
    {
        // Forwards a drag from any child button to one listener, with the unit id telling the
        // buttons apart.
        if (onDrag != null)
            onDrag(state, unitId, position);
    }
}
