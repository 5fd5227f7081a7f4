/*
 * Drives a send-gift button that unlocks once enough time has passed since the last send and shows
 * a countdown while locked. A click opens the friends inviter form; when the inviter reports the
 * chosen friend ids, the button shows the game request dialog for them and asks GiftReward to send
 * the gift. GiftReward's send result shows a confirmation on success and goes to
 * OnPurchaseProduct, which on success records the send time the countdown in Update reads, logs
 * the send and reports the transaction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Data;

public class UIProductSocialGiftSend : UIProduct {

    [Header("UI")]
    [SerializeField]
    Text buttonText;
    [SerializeField]
    GameObject timeParent;
    [SerializeField]
    Text hoursText;
    [SerializeField]
    Text minutesText;
    [SerializeField]
    Text secondsText;
    [SerializeField]
    UIButtonBehaviour buttonBehaviour;

    [SerializeField][Header("Localized")][PALocalization]
    string sendCompleteKey;

    UIFormFriendsInviter inviterUI;

    [SerializeField][PALocalization]
    string facebookGiftTitleKey = string.Empty;
    [SerializeField][PALocalization]
    string facebookGiftDescriptionKey = string.Empty;

    long[] lastSendIds = new long[0];

    protected override void Awake()
    {
        base.Awake();
        Subscribe();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        Unsubscribe();
    }

    protected override void Subscribe()
    {
        base.Subscribe();

        if (MonoSingleton<GiftReward>.Instance != null)
        {
            MonoSingleton<GiftReward>.Instance.onSendCompleted += OnSendComplete;
        }

        if (buttonBehaviour != null)
        {
            buttonBehaviour.onClicked += OnButtonBehaviourClicked;
        }

        // The inviter is looked up while subscribing in Awake; if UIManager has no such form then,
        // clicks open nothing and no ids arrive.
        inviterUI = MonoSingleton<UIManager>.Instance.GetForm<UIFormFriendsInviter>();

        if(inviterUI != null)
        {
            inviterUI.onSendToFriends += OnSendToFriendsClicked ;
        }

        Facebook.onGameDialogSucceded += OnGameDialogSucceded;
        Facebook.onGameDialogFailed += OnGameDialogFailed;
    }

    protected override void Unsubscribe()
    {
        base.Unsubscribe();
        if (MonoSingleton<GiftReward>.Instance != null)
        {
            MonoSingleton<GiftReward>.Instance.onSendCompleted -= OnSendComplete;
        }

        if (buttonBehaviour != null)
        {
            buttonBehaviour.onClicked -= OnButtonBehaviourClicked;
        }

        if (inviterUI != null)
        {
            inviterUI.onSendToFriends -= OnSendToFriendsClicked;
        }

        Facebook.onGameDialogSucceded -= OnGameDialogSucceded;
        Facebook.onGameDialogFailed -= OnGameDialogFailed;
    }

    private void Update()
    {
        int timeBetweenSends = DataStorage.Configuration.SecondsBetweenGiftSend;
        // Interactability is recomputed every frame from GiftReward.LastSend and the configured
        // seconds between sends, through DateTimeHelper.IsAfter.
        IsInteractable = DateTimeHelper.IsAfter(MonoSingleton<GiftReward>.Instance.LastSend, 0, 0, timeBetweenSends);
        buttonBehaviour.interactable = IsInteractable;

        if (IsInteractable == false)
        {
            // Objects are toggled only when their state differs, so steady frames make no
            // SetActive calls.
            if (!timeParent.activeSelf)
            {
                SetTimeTextEnabled(true);
            }

            if (buttonText.gameObject.activeSelf)
            {
                SetButtonTextEnabled(false);
            }

            //Get the time till next send and update the time ui with the information
            TimeSpan timeTillNextSend = MonoSingleton<GiftReward>.Instance.GetTimeTillNextSend();
            // Each part shows two digits, so 1 hour 5 minutes 9 seconds reads 01, 05 and 09.
            hoursText.text = timeTillNextSend.Hours.ToString("#00");
            minutesText.text = timeTillNextSend.Minutes.ToString("00");
            secondsText.text = timeTillNextSend.Seconds.ToString("00");
        }
        else
        {
            if (timeParent.activeSelf)
            {
                SetTimeTextEnabled(false);
            }

            if (!buttonText.gameObject.activeSelf)
            {
                SetButtonTextEnabled(true);
            }
        }
    }

    void SetTimeTextEnabled(bool isEnabled)
    {
        timeParent.SetActive(isEnabled);
    }

    void SetButtonTextEnabled(bool isEnabled)
    {
        buttonText.gameObject.SetActive(isEnabled);
    }

    void OnGameDialogSucceded(Dictionary<string, object> requestIds)
    {
        Debug.Log("Game dialog succeded! RequestIds.Count: " + requestIds.Count);
    }

    void OnGameDialogFailed(int code, string message)
    {
    }

    void OnSendToFriendsClicked(bool success, long[] ids)
    {
        if (success)
        {
            onClicked();

            // The ids are kept for GiftReward.Send and turned into strings for the dialog.
            lastSendIds = ids;
            List<string> userIds = new List<string>();
            for (int i = 0; i < ids.Length; i++)
            {
                userIds.Add(ids[i].ToString());
            }

            string title = string.Empty;
            string description = string.Empty;

            // Title and description fall back to their keys when no translation exists.
            if (!Localization.TryGet(facebookGiftTitleKey, out title))
            {
                title = facebookGiftTitleKey;
            }

            if (!Localization.TryGet(facebookGiftDescriptionKey, out description))
            {
                description = facebookGiftDescriptionKey;
            }

            Facebook.ShowGameDialog(title, description, userIds);

            if(MonoSingleton<GiftReward>.Instance != null)
            {
                MonoSingleton<GiftReward>.Instance.Send(lastSendIds);
            }
        }
        else
        {
            // A failed selection reports a failed transaction without recording a send time.
            OnPurchaseProduct(false);
        }
    }

    void OnSendComplete(bool success)
    {
        if (success == true)
        {
            UIFormPleaseWait uiForm = MonoSingleton<UIManager>.Instance.GetForm<UIFormPleaseWait>();
            if (uiForm != null)
            {
                // Shows the text of sendCompleteKey in the please wait form.
                uiForm.ShowKey(sendCompleteKey, true, false);
            }
        }

        OnPurchaseProduct(success);
    }

    void OnButtonBehaviourClicked(object[] objs)
    {
        OnClicked();
    }

    protected override void OnClicked()
    {
        base.OnClicked();

        if(inviterUI != null)
        {
            // A click only opens the inviter; the send itself waits for the inviter's
            // onSendToFriends.
            inviterUI.SetVisibility(true);
        }
    }

    protected override void OnPurchaseProduct(bool success)
    {
        // Only a successful send restarts the cooldown, while every result, failed or not, goes to
        // onTransactionCompleted.
        if (success)
        {
            //Set last sent date
            MonoSingleton<GiftReward>.Instance.SetLastSend();

            //Log that a gift was sent using the analytics provider
            if (MonoSingleton<Analytics>.Instance != null)
            {
                Analytics.LogSocialGiftSent();
            }
        }

        if (onTransactionCompleted != null)
        {
            onTransactionCompleted(success, this);
        }
    }
}
