/*
 * A chest popup that holds the gift contents passed to Setup and pays them out on the first chest
 * click, or on the first Close. Paying sets isOpen, which starts Update's countdown. After
 * hideTime seconds, or on a second click or Close, the form hides itself. isHiding keeps the timer
 * from calling SetVisibility(false) more than once per showing.
 */
using UnityEngine;

public class UIFormGift : UIForm
{
    #region Inspector
    [SerializeField, Header("Chest")]
    private UIChest chest;
    [SerializeField]
    private UIButton chestButton;
    [SerializeField]
    private UIPingPongModifier chestPingPong;

    [SerializeField, Header("Hide Time")]
    private float hideTime = 4f;

    [SerializeField, Header("Particles")]
    private ParticleRadiantEmitter ps = null;
    #endregion

    /// <summary>
    /// True from payout until the next Setup; while true, clicks hide the form instead of paying
    /// again.
    /// </summary>
    private bool isOpen = false;

    private bool isHiding = false;
    private float time = 0f;

    // Content
    private int softCurrency;
    private int hardCurrency;
    private int energy;
    private int maxEnergy;
    private UIChest.ConsumableContent[] consumables = new UIChest.ConsumableContent[0];

    public delegate void OnGiftCollected();
    /// <summary>
    /// Called at most once per Setup: it is cleared after payout and whenever the form is hidden.
    /// </summary>
    private OnGiftCollected onGiftCollected = null;

    protected override void Awake()
    {
        base.Awake();

        chestButton.onClicked += OnChestClicked;
    }

    void Update()
    {
        if (isOpen && !isHiding)
        {
            // With hideTime 4, the form hides on the first frame where more than four seconds have
            // passed since payout.
            time += Time.deltaTime;
            if (time > hideTime)
            {
                isHiding = true;
                SetVisibility(false);
            }
        }
    }

    public void Setup(int soft, int hard, int energy, int maxEnergy, UIChest.ConsumableContent[] consumables, OnGiftCollected onGiftCollected = null)
    {
        // Setup
        chest.Setup(soft, hard, energy, maxEnergy, consumables);
        chestPingPong.SetPauseState(false);
        chestButton.interactable = true;
        // Resetting isOpen lets the same form be filled and paid out again.
        isOpen = false;

        softCurrency = soft;
        hardCurrency = hard;
        this.energy = energy;
        this.maxEnergy = maxEnergy;
        this.consumables = consumables;
        this.onGiftCollected = onGiftCollected;
    }

    void OnChestClicked(params object[] objs)
    {
        ChestClicked();
    }

    void ChestClicked()
    {
        // A second click skips the countdown and hides at once.
        if (isOpen)
        {
            isHiding = true;
            SetVisibility(false);
        }
        else
        {
            chest.Open(false);
            chestPingPong.SetPauseState(true);
            isOpen = true;

            // Add soft currency
            if (softCurrency != 0)
            {
                Prefs.AddSoftCurrency(softCurrency);
            }

            // Add hard currency
            if (hardCurrency != 0)
            {
                Prefs.AddHardCurrency(hardCurrency);
            }

            // Add maximum energy
            if (maxEnergy != 0 && MonoSingleton<Energy>.Instance != null)
            {
                MonoSingleton<Energy>.Instance.AddToMaximum(maxEnergy);
            }

            // Add energy (if there's any room for it)
            if (energy != 0 && MonoSingleton<Energy>.Instance != null)
            {
                MonoSingleton<Energy>.Instance.AddEnergy(energy, true);
            }

            // Add consumables
            for (int i = 0; i < consumables.Length; i++)
            {
                UIChest.ConsumableContent consumable = consumables[i];
                Prefs.AddInventoryItem(consumable.consumableId, consumable.value);
            }

            // Invoke callback
            if (onGiftCollected != null)
            {
                onGiftCollected();
            }

            onGiftCollected = null;
        }
    }

    public override void Close()
    {
        // Close goes through the click path, so closing an unopened chest still pays out the gift.
        ChestClicked();
    }

    public override void SetVisibility(bool visible, bool immediately = false)
    {
        base.SetVisibility(visible, immediately);

        if (visible)
        {
            // Restarts the auto-hide countdown for each showing.
            isHiding = false;
            time = 0f;
            chest.SetVisibility(true);
            chestPingPong.SetPauseState(false);
            ps.Show();
        }
        else
        {
            // Hiding before the chest is opened drops the callback, so it will not fire for that
            // Setup.
            onGiftCollected = null;
            ps.Hide();
        }
    }
}
