using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Data;

// Consumables shop form
public class UIFormConsumables : UIForm
{
	// Fields
	[Header("Buttons")]
	[SerializeField] private UIButton backButton;

    [Header("Content")]
    [SerializeField] private RectTransform contentTransform;

    [Header("Consumables"), SerializeField]
    private UILockableConsumable[] items = new UILockableConsumable[0];

    [Header("Sizes"), SerializeField]
    private float[] contentSizes = new float[0];

    // Called on start
    protected override void Start()
    {
        base.Start();

        // Only items active in the scene when Start runs are counted; items switched on later do
        // not resize the content.
        int enabledCount = 0;

        // Loop through all items
        for (int i = 0; i < items.Length; i++)
        {
            // Get item
            UILockableConsumable item = items[i];
            item.onClicked += OnButtonClicked;

            if (item.gameObject.activeSelf)
                enabledCount++;
        }

        // Update content
        float width = contentSizes[Mathf.Clamp(enabledCount - 1, 0, contentSizes.Length - 1)];
        contentTransform.sizeDelta = new Vector2(width, contentTransform.sizeDelta.y);

        backButton.onClicked += OnBackButtonClicked;
    }

    // Gets the button
    private UILockableConsumable GetButton(int consumableId)
    {
        // Loop through all buttons
        for (int i = 0; i < items.Length; i++)
        {
            // Quickhand
            UILockableConsumable button = items[i];

            // Return button
            if (button.ConsumableId == consumableId)
                return button;
        }

        return null;
    }

    // Called when a button is clicked
    private void OnButtonClicked(UILockableConsumable button, int consumableId)
    {
        Consumable item = DataStorage.Consumables.Get(consumableId);
        // Locked items ignore clicks and nothing is charged.
        if (!item.IsUnlocked())
            return;

        // Check if we can afford it
        bool canAfford = item.Price.IsAffordable(Prefs.GetSoftCurrency(), Prefs.GetHardCurrency());

        // Check if we can afford the price
        if (canAfford)
        {
            // canAfford is always true here, so OnBuyProduct always takes its purchase branch when
            // called from this point.
            OnBuyProduct(canAfford, item);
        }
        // Try buying it with IAP
        else
        {
            // Show without callback
            UIFormShopIAP uiForm = UIManager.Instance.GetForm<UIFormShopIAP>();
            uiForm.SetVisibility(true);
        }
    }

    // Called when a product is bought
    private void OnBuyProduct(bool success, object paramObj)
    {
        if(success)
        {
            // Validate param
            Consumable item = paramObj as Consumable;

            UILockableConsumable button = GetButton(item.Id);
            if (button != null)
                button.PlayEffects();

            // Add amount
            item.AddItems(1);

            // Remove soft currency
            Prefs.RemoveSoftCurrency(item.Price.Soft);

            // Remove hard currency
            Prefs.RemoveHardCurrency(item.Price.Hard);

            // Log analytics
            Analytics.LogConsumablePurchase(item.Id, item.AnalyticsName);
        }
    }

    // Back button
    void OnBackButtonClicked(params object[] objs)
    {
        Close ();
    }

    // Overriden to pause the game while shown and count down when hidden
    public override void SetVisibility(bool visible, bool immediately = false)
    {
        base.SetVisibility(visible, immediately);

        // Get components
        UIFormBase uiFormBase = UIManager.Instance.GetForm<UIFormBase>();
        LevelController levelController = LevelController.Instance;

        if (visible)
        {
            // Pause game
            levelController.SetPlayState(EPlayState.Paused);

            // Components
            uiFormBase.EnableIAPButton(true);
            uiFormBase.EnableEnergyButton(false);

            // Show base
            if (!uiFormBase.IsVisible)
                uiFormBase.Show();
        }
        else
        {
            // Hiding only starts the countdown if this form left the game paused and no
            // confirmation dialog is open; otherwise the game stays in whatever state it is in.
            if (levelController.PlayState == EPlayState.Paused)
            {
                UIFormConfirmation formConfirmation = UIManager.Instance.GetForm<UIFormConfirmation>();
                if (!formConfirmation.IsVisible)
                {
                    // Enable countdown
                    UIFormCountdown uiCountdown = UIManager.Instance.GetForm<UIFormCountdown>();
                    // The countdown puts the game back into Playing when it finishes, so hiding
                    // the shop never resumes play directly.
                    uiCountdown.SetVisibility(true);

                    // Hide in game menu
                    uiFormBase.Hide();
                }
            }
        }
    }
}
