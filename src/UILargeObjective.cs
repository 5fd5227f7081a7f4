/*
 * Displays one objective as a large card. It greys or colours its images, tints and locks the card
 * by collected state, and toggles the locked and unlocked groups by unlocked state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILargeObjective : MonoBehaviour
{
    [Header("Graphics")]
    [SerializeField]
    private Image[] toGreyscale;
    [SerializeField]
    private Image[] toTint;
    [SerializeField]
    private UILockable lockable;

    [Header("Unlocked")]
    [SerializeField]
    private GameObject unlockObj;
    [SerializeField]
    private Text text;
    [SerializeField]
    private Text textPts;

    [Header("Locked")]
    [SerializeField]
    private GameObject lockedObj;

    /// <summary>
    /// Holds the most recent material copy made. Being non-null marks that the copies already
    /// exist, so neither Awake nor Set makes them again.
    /// </summary>
    private Material copyMaterial;
	
    [SerializeField]
    private Color notFulfilled;
    [SerializeField]
    private Color fulfilled;

    [SerializeField]
    [Header("Text Color")]
    private Color activeColor = Color.white;
    [SerializeField]
    private Color inactiveColor = Color.white;

    private void Awake()
    {
        // Each image gets its own material copy so the greyscale change below does not affect the
        // shared material used by other images; a Set that ran first has made them.
        bool hasCopies = copyMaterial != null;
        // hasCopies is read once before the loop, so either every image gets its own copy or none
        // does.
        for (int i = 0; i < toGreyscale.Length && !hasCopies; i++)
        {
            copyMaterial = new Material (toGreyscale [i].material);
            toGreyscale [i].material = copyMaterial;
        }
    }

    /// <summary>
    /// Destroys every material each image holds, which are the per-image copies once they have been
    /// made.
    /// </summary>
    private void OnDestroy()
    {
        // Each image holds its own copy.
        for (int i = 0; i < toGreyscale.Length; i++)
        {
            Destroy(toGreyscale [i].material);
        }
    }

    public void Set(Data.Objective objective, Data.ObjectiveInfo objectiveInfo)
    {
        bool hasCopies = copyMaterial != null;
        for (int i = 0; i < toGreyscale.Length && !hasCopies; i++)
        {
            // Makes the copies when Set runs before Awake; a later Set keeps them.
            copyMaterial = new Material (toGreyscale [i].material);
            toGreyscale [i].material = copyMaterial;
        }
		
        // Set text
        this.text.text = objective.GetDescription(objectiveInfo.Value);
        // Collected objectives use activeColor and uncollected ones use inactiveColor. The points
        // label follows the same colour.
        this.text.color = objective.IsCollected ? activeColor : inactiveColor;

        this.lockable.SetLock(!objective.IsCollected);

        if(this.textPts != null)
        {
            this.textPts.color = this.text.color;
        }

        for (int i = 0; i < toGreyscale.Length; i++)
        {
            // The per-image copies let this _Scale value, 1 when collected and 0 when not, differ
            // between cards.
            toGreyscale [i].material.SetFloat("_Scale", objective.IsCollected ? 1 : 0);
        }
        for (int i = 0; i < toTint.Length; i++)
        {
            toTint [i].color = objective.IsCollected ? fulfilled : notFulfilled;
        }
        // The locked and unlocked groups follow IsUnlocked, separately from the collected state
        // that drives the colours and the lock.
        if (this.lockedObj != null)
        {
            this.lockedObj.SetActive(!objective.IsUnlocked);
        }

        if(this.unlockObj != null)
        {
            this.unlockObj.SetActive(objective.IsUnlocked);
        }
    }

    public void SetVisibility(bool visible)
    {
        gameObject.SetActive(visible);
    }
}
