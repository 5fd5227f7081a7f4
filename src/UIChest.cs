/*
 * Drives a reward chest widget through closed, opening and open states. One of the Setup overloads
 * fills the reward labels and picks a single highlighted reward. Open then swaps the closed
 * objects for the open ones, either at once or after openDelay via a coroutine. Setup must run
 * before Open, because Open reads the useTarget flag that Setup stores. The consumable slots in
 * contentConsumables are matched to incoming rewards by their id through GetConsumable.
 */
using UnityEngine;
using System.Collections;

public class UIChest : MonoBehaviour
{
    [System.Serializable]
    private class Content
    {
        [Header("Text")]
        public UnityEngine.UI.Text text;
        public UnityEngine.UI.Outline outline;

        [Header("Particle")]
        public Material particleMaterial;

        [Header("Content")]
        public GameObject content;

        [Header("Identification")]
        public int id = -1;
        [PALocalization]
        public string key = string.Empty;

        public Color textColor = Color.white;
        public Color outlineColor = Color.black;

        /// <summary>
        /// Does nothing if either the label or the outline is unassigned. For example, value 1500
        /// with name "Coins" gives "+1,500 Coins". A zero value hides the label entirely.
        /// </summary>
        public void SetValue(int value, string name = "")
        {
            if (this.text == null || outline == null)
                return;

            this.text.text = "+" + value.ToString("#,##0");
            if (!string.IsNullOrEmpty(name))
                this.text.text += " " + name;

            this.text.color = textColor;
            this.outline.effectColor = outlineColor;

            this.text.gameObject.SetActive(value != 0);
        }

        /// <summary>
        /// Tolerates an unassigned content object, so slots without a highlight graphic can still
        /// show text.
        /// </summary>
        public void SetContent(bool enabled)
        {
            if (content != null)
                content.SetActive(enabled);
        }
    }
    
    [SerializeField]
    private UIScaleModifier openEffectScaleModifier;
    [SerializeField]
    private UIRotationModifier openEffectRotationModifier;

    [Header("Text")]
    [SerializeField]
    private GameObject textRootObj;

    [SerializeField]
    private UIModifier[] textModifiers;

    [Header("Particles")]
    [SerializeField]
    private EffectCoinParticles coinPs;

    [Header("Audio controller")]
    [SerializeField]
    private AudioController audioController;

    [SerializeField]
    [Header("Content")]
    private Content contentSoft = new Content();
    [SerializeField]
    private Content contentHard = new Content();
    [SerializeField]
    private Content contentEnergy = new Content();
    [PALocalization]
    [SerializeField]
    private string contentEnergyTextKey = "ENERGY";
    [SerializeField]
    private Content contentMaxEnergy = new Content();
    [PALocalization]
    [SerializeField]
    private string contentMaxEnergyTextKey = "MAXENERGY";
    [SerializeField]
    private Content[] contentConsumables = new Content[0];

    [Header("Open")]
    [SerializeField]
    private float openDelay = 0.5f;
    [SerializeField]
    private GameObject[] openObjs = new GameObject[0];
    [SerializeField]
    private UIModifier[] openModifiers = new UIModifier[0];

    [Header("Closed")]
    [SerializeField]
    private GameObject[] closedObjs = new GameObject[0];
    [SerializeField]
    private UIModifier[] closedModifiers = new UIModifier[0];
    [SerializeField]
    [Header("Glow")]
    private GameObject[] glowObjs = new GameObject[0];

    /// <summary>
    /// Set by Setup when there are soft rewards, and passed to the coin particles in PostOpen.
    /// </summary>
    private bool useTarget = false;

    public float OpenDelay { get { return this.openDelay; } }

    /// <summary>
    /// One consumable reward to display. It is only shown if consumableId matches the id of a slot
    /// in contentConsumables.
    /// </summary>
    public struct ConsumableContent
    {
        public int consumableId;
        public string consumableName;
        public int value;

        public ConsumableContent(int consumableId, int value, string consumableName)
        {
            this.consumableId = consumableId;
            this.value = value;
            this.consumableName = consumableName;
        }
    }

    /// <summary>
    /// Convenience overload that shows no max-energy reward.
    /// </summary>
    public void Setup(int soft, int hard, int energy, int consumableId, int consumableAmount, string consumableName)
    {
        Setup(soft, hard, energy, 0, consumableId, consumableAmount, consumableName);
    }

    public void Setup(int soft, int hard, int energy, int maxEnergy, int consumableId, int consumableAmount, string consumableName)
    {
        // A consumable with no matching slot is dropped here, so Setup then receives an empty
        // list.
        Content info = GetConsumable(consumableId);
        ConsumableContent[] consumables = new ConsumableContent[0];
        if (info != null)
        {
            consumables = new ConsumableContent[]
            {
                new ConsumableContent(consumableId, consumableAmount, consumableName)
            };
        }
        Setup(soft, hard, energy, maxEnergy, consumables);
    }

    /// <summary>
    /// Rebuilds the whole display each time it is called. Every consumable slot is hidden first,
    /// and then only the matching, non-zero consumables are shown again.
    /// </summary>
    public void Setup(int soft, int hard, int energy, int maxEnergy, ConsumableContent[] consumables)
    {
        // Disable all consumables
        for (int i = 0; i < this.contentConsumables.Length; i++)
        {
            Content consumable = this.contentConsumables[i];
            consumable.SetContent(false);
            consumable.text.gameObject.SetActive(false);
        }

        // Select the ones added to the chest
        System.Collections.ArrayList selectedConsumables = new System.Collections.ArrayList();
        // Keeps consumables that have a configured slot and a non-zero amount. Later steps call
        // GetConsumable on the results without a null check, so this filter must come first.
        for (int i = 0; i < consumables.Length; i++)
        {
            var consumable = consumables[i];
            Content info = GetConsumable(consumable.consumableId);
            if (info != null && consumable.value != 0)
            {
                selectedConsumables.Add(consumable);
            }
        }

        consumables = (ConsumableContent[])selectedConsumables.ToArray(typeof(ConsumableContent));

        // Each label uses the localized text for its key. If no translation exists, it falls back
        // to the raw key itself.
        string softKeyText = string.Empty;
        if (!Localization.TryGet(contentSoft.key, out softKeyText))
        {
            softKeyText = contentSoft.key;
        }
        this.contentSoft.SetValue(soft, softKeyText);

        string hardKeyText = string.Empty;
        if (!Localization.TryGet(contentHard.key, out hardKeyText))
        {
            hardKeyText = contentHard.key;
        }
        this.contentHard.SetValue(hard, hardKeyText);

        string energyKeyText = string.Empty;
        if (!Localization.TryGet(this.contentEnergyTextKey, out energyKeyText))
        {
            energyKeyText = this.contentEnergyTextKey;
        }
        this.contentEnergy.SetValue(energy, energyKeyText);

        string maxEnergyKeyText = string.Empty;
        if (!Localization.TryGet(this.contentMaxEnergyTextKey, out maxEnergyKeyText))
        {
            maxEnergyKeyText = this.contentMaxEnergyTextKey;
        }
        this.contentMaxEnergy.SetValue(maxEnergy, maxEnergyKeyText);

        for (int i = 0; i < consumables.Length; i++)
        {
            ConsumableContent consumable = consumables[i];
            Content info = GetConsumable(consumable.consumableId);
            info.SetValue(consumable.value, consumable.consumableName);
        }

        // Text stays hidden until PostOpen reveals it on an animated open.
        this.textRootObj.SetActive(false);

        // Show the highest rewards
        if (this.contentSoft != null)
            this.contentSoft.SetContent(false);

        if (this.contentHard != null)
            this.contentHard.SetContent(false);

        if (contentEnergy != null)
            contentEnergy.SetContent(false);

        if (contentMaxEnergy != null)
            contentMaxEnergy.SetContent(false);

        Renderer particleRenderer = this.coinPs != null ? this.coinPs.CoinParticleSystem.GetComponent<Renderer>() : null;

        // Only one reward gets its highlight object and particle material. The order is: the first
        // kept consumable, else hard, else energy (only when soft is zero), else soft. For
        // example, soft 0, hard 0, energy 5 highlights energy; soft 100, energy 5 highlights soft.
        if (consumables.Length != 0)
        {
            ConsumableContent consumable = consumables[0];
            Content info = GetConsumable(consumable.consumableId);
            info.SetContent(true);
            if (particleRenderer != null)
                particleRenderer.sharedMaterial = info.particleMaterial;
        }
        else
        {
            if (hard != 0)
            {
                this.contentHard.SetContent(true);
                if (particleRenderer != null)
                    particleRenderer.sharedMaterial = this.contentHard.particleMaterial;
            }
            else if (energy != 0 && soft == 0)
            {
                this.contentEnergy.SetContent(true);
                if (particleRenderer != null)
                    particleRenderer.sharedMaterial = this.contentEnergy.particleMaterial;
            }
            else
            {
                this.contentSoft.SetContent(true);
                if (particleRenderer != null)
                    particleRenderer.sharedMaterial = this.contentSoft.particleMaterial;
            }
        }

        // Setup animation objects
        SetActive(openObjs, openModifiers, false, true);
        SetActive(closedObjs, closedModifiers, true, true);
        SetActive(closedObjs, closedModifiers, true, false);

        this.useTarget = soft != 0;

    }

    /// <summary>
    /// The immediate path runs both phases in the same frame, with no audio, no text and no coin
    /// particles. Otherwise a coroutine separates the phases by openDelay, so this component's
    /// GameObject must be active.
    /// </summary>
    public void Open(bool isImmediate = false)
    {
        if (isImmediate)
        {
            PreOpen(isImmediate);
            PostOpen(isImmediate);
        }
        else
        {
            StartCoroutine(DoOpen());
        }
    }

    public void SetGlowVisibility(bool visible)
    {
        for (int i = 0; i < this.glowObjs.Length; i++)
        {
            this.glowObjs[i].SetActive(visible);
        }
    }

    /// <summary>
    /// Includes Images on inactive children, so parts that are shown later are tinted as well.
    /// </summary>
    public void SetColor(Color color)
    {
        UnityEngine.UI.Image[] graphics = GetComponentsInChildren<UnityEngine.UI.Image>(true);

        for (int i = 0; i < graphics.Length; i++)
        {
            graphics[i].color = color;
        }
    }

    private IEnumerator DoOpen()
    {
        PreOpen();

        yield return new WaitForSeconds(this.openDelay);

        PostOpen();

        yield return null;
    }

    /// <summary>
    /// Restarts the open effect and text modifiers from their reset state. The open and closed
    /// objects are swapped here only on the immediate path; the animated path swaps them in
    /// PostOpen after the delay.
    /// </summary>
    private void PreOpen(bool isImmediate = false)
    {
        if (this.openEffectRotationModifier != null)
            this.openEffectRotationModifier.Reset();

        if (this.openEffectScaleModifier != null)
            this.openEffectScaleModifier.Reset();

        // Start text modifiers in idle
        for (int i = 0; i < this.textModifiers.Length; i++)
        {
            this.textModifiers[i].Reset();
        }

        if (this.openEffectRotationModifier != null)
            this.openEffectRotationModifier.Go(false, isImmediate);

        if (this.openEffectScaleModifier != null)
            this.openEffectScaleModifier.Go(false, isImmediate);

        if (isImmediate)
        {
            SetActive(openObjs, openModifiers, true);
            SetActive(closedObjs, closedModifiers, false);
        }

        if (audioController != null && !isImmediate)
            audioController.Play(EAudioClip.GUI_UI_Chest_Opening);
    }

    private void PostOpen(bool isImmediate = false)
    {
        SetActive(openObjs, openModifiers, true);
        SetActive(closedObjs, closedModifiers, false);

        // On an immediate open the reward text is left hidden.
        this.textRootObj.SetActive(!isImmediate);
        if (!isImmediate)
        {
            for (int i = 0; i < this.textModifiers.Length; i++)
            {
                this.textModifiers[i].Go(false);
            }

            // The flag set in Setup, true when soft is non-zero, is handed to the particles.
            if (this.coinPs != null)
                this.coinPs.Play(this.useTarget);
        }
        
    }

    /// <summary>
    /// Activating an object group starts its modifiers, while deactivating it only pauses them.
    /// </summary>
    private void SetActive(GameObject[] objs, UIModifier[] modifiers, bool active, bool isImmediate = false)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i].SetActive(active);
        }

        for (int i = 0; i < modifiers.Length; i++)
        {
            if (active)
            {
                modifiers[i].Go(false, isImmediate);
            }
            else
            {
                modifiers[i].SetPauseState(true);
            }
        }
    }

    /// <summary>
    /// Linear search by id. It returns the first slot with that id, or null when no slot has it.
    /// </summary>
    private Content GetConsumable(int id)
    {
        for (int i = 0; i < this.contentConsumables.Length; i++)
        {
            Content info = this.contentConsumables[i];
            if (info.id == id)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// Shows or hides the whole chest. The reward sound plays only when it is shown.
    /// </summary>
    public void SetVisibility(bool visible)
    {
        gameObject.SetActive(visible);

        if (visible && audioController != null)
            audioController.Play(EAudioClip.GUI_UI_Chest_GainRewards);
    }
}
