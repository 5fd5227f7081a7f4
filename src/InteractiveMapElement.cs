/*
 * Map element that calls onClick with itself when clicked while interactable; OnPressed is an
 * overridable hook that does nothing here.
 */
using System;

using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class InteractiveMapElement : MapElement {
    
    public bool interactable = true;
    public event Action<InteractiveMapElement> onClick;

    public virtual void OnClick() {
        if (interactable && onClick != null) {
            onClick(this);
        }
    }

    public virtual void OnPressed(bool isPressed) {

    }
}
