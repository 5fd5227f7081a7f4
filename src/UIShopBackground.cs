/*
 * Places a shop background for the current screen shape and shows it or hides it. Visibility moves
 * the whole object to y 0 or to y 1000. The first time it is made visible, Setup reparents the
 * character under it and places each element once, between positions and scales set for two aspect
 * ratios.
 */
using System;
using UnityEngine;

public class UIShopBackground : MonoBehaviour {
    [Header("Background reposition")]
    [SerializeField]
    private EAspectRatio fromAspect;
    [SerializeField]
    private Transform character;
    [SerializeField]
    private Element[] elements = new Element[0];
    [SerializeField]
    private EAspectRatio toAspect = EAspectRatio.Aspect16by9;
    private bool isSetup;

    private void Setup() {
        character.SetParent(transform);

        RepositionElements();

        isSetup = true;
    }

    public void SetVisibility(bool visible) {
        if (visible && !isSetup) {
            Setup();
        }

        if (visible) {
            transform.position = new Vector3(0f, 0f, 10f);
        } else {
            transform.position = new Vector3(0f, 1000f, 10f);
        }
    }

    private void RepositionElements() {
        float fromAspectRatio = AspectRatioUtility.GetAspectRatio(fromAspect);
        float toAspectRatio = AspectRatioUtility.GetAspectRatio(toAspect);

        float normalizedValue = 0f;
        // The camera aspect is mapped into the range between the two ratios. If from gives 1.5, to
        // gives 1.75 and the camera is 1.625, the value is 0.5. With equal aspects or no main
        // camera it stays 0, which uses the from values.
        if (fromAspect != toAspect && Camera.main != null) {
            normalizedValue = (Camera.main.aspect - fromAspectRatio) / (toAspectRatio - fromAspectRatio);
        }

        for (int i = 0; i < elements.Length; i++) {
            elements[i].Reposition(normalizedValue);
        }
    }

    [Serializable]
    private class Element {
        public Transform transform;
        public Vector3 fromPos = Vector3.zero;
        public Vector3 toPos = Vector3.zero;
        public Vector3 fromScale = Vector3.zero;
        public Vector3 toScale = Vector3.zero;

        public void Reposition(float normalizedValue) {
            // Vector3.Lerp clamps its factor, so aspects outside the range stay at the nearest
            // end.
            transform.localPosition = Vector3.Lerp(fromPos, toPos, normalizedValue);
            transform.localScale = Vector3.Lerp(fromScale, toScale, normalizedValue);

            var contents = transform.GetComponents<UIShopContent>();
            foreach (var content in contents) {
                // The exact type is compared, so only plain UIAxeContent is skipped; any other
                // UIShopContent is told its new resting position.
                if (content.GetType() != typeof(UIAxeContent)) {
                    content.SetOriginalPosition(transform.localPosition);
                }
            }
        }
    }
}
