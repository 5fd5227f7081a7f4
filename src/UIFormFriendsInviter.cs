/*
 * Lists friends from the Friends singleton as toggle entries inside a scroll view. An entry is
 * added for each friend id not yet listed, both when the singleton reports an update and when the
 * form is shown. Scrolling marks each entry visible or invisible depending on whether its row lies
 * inside the mask. A check-all toggle and the per-friend toggles keep each other in step, using
 * two guard flags so their change handlers do not feed back. Send reports the checked ids through
 * onSendToFriends with true; Back reports false with a single -1 id; both then hide the form.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIFormFriendsInviter : UIForm
{
    #region Inspector

    [SerializeField, Header("Friends list")]
    private UISelectableFriend selectableFriendsPrefab = null;
    [SerializeField]
    private RectTransform contentTransform = null;
    [SerializeField]
    private RectTransform maskTransform = null;

    [SerializeField, Header("UI")]
    private UIButton backButton = null;
    [SerializeField]
    private UIButtonBehaviour sendButton = null;
    [SerializeField]
    private GridLayoutGroup gridLayoutGroup = null;
    [SerializeField]
    private ScrollRect scrollRect = null;
    [SerializeField]
    private Toggle checkAllToggle = null;
    
    #endregion

    /// <summary>
    /// Entries are only appended by this code, in the order friends first appear.
    /// </summary>
    private UISelectableFriend[] selectableFriends = new UISelectableFriend[0];

    /// <summary>
    /// Set while check-all pushes values into the entries, so OnFriendToggled skips recounting for
    /// each one.
    /// </summary>
    private bool ignoreSingleToggle = false;
    /// <summary>
    /// Set just before this code changes checkAllToggle, so OnCheckAllToggled ignores that one
    /// programmatic change.
    /// </summary>
    private bool ignoreAllToggle = false;

    /// <summary>
    /// Receives true with the selected ids on send, or false with { -1 } on back.
    /// </summary>
    public Action<bool, long[]> onSendToFriends;

    protected override void Awake()
    {
        base.Awake();

        if (MonoSingleton<Friends>.Instance != null)
        {
            MonoSingleton<Friends>.Instance.onUpdated += OnFriendsUpdated;
        }

        backButton.onClicked += OnBackButtonClicked;
        sendButton.onClicked += OnSendButtonClicked;
        checkAllToggle.onValueChanged.AddListener(OnCheckAllToggled);

        scrollRect.onValueChanged.AddListener(OnScrollValueUpdated);

        // At Awake the list is still empty, so this returns at once; it only matters after entries
        // exist.
        UpdateFriendsIcons();
    }

    protected override void OnDestroy()
    {
        if (MonoSingleton<Friends>.Instance != null)
        {
            MonoSingleton<Friends>.Instance.onUpdated -= OnFriendsUpdated;
        }

        base.OnDestroy();
    }

    void OnScrollValueUpdated(Vector2 value)
    {
        UpdateFriendsIcons();
    }

    void UpdateFriendsIcons()
    {
        if (selectableFriends == null || selectableFriends.Length == 0)
        {
            return;
        }

        float cell = gridLayoutGroup.cellSize.y;
        for (int i = 0; i < selectableFriends.Length; i++)
        {
            UISelectableFriend selectable = selectableFriends[i];
            RectTransform rt = selectable.RtTransform;

            // Content y grows as the view scrolls down, while rows sit at negative y. With cell
            // 100, mask height 500 and scroll 300: a row at -150 is hidden because 300 > 250; a
            // row at -850 is hidden because 850 > 800; a row at -400 stays visible.
            if (contentTransform.anchoredPosition.y > Mathf.Abs(rt.anchoredPosition.y) + cell ||
                Mathf.Abs(rt.anchoredPosition.y) > contentTransform.anchoredPosition.y + maskTransform.rect.height)
            {
                selectable.SetInvisible();
            }
            else
            {
                selectable.SetVisible();
            }
        }
    }

    void OnFriendsUpdated()
    {
        Friends.Friend[] friendsAvailable = MonoSingleton<Friends>.Instance.GetAllFriends();

        for (int i = 0; i < friendsAvailable.Length; i++)
        {
            bool exists = false;
            for (int j = 0; j < selectableFriends.Length; j++)
            {
                // Linear search by id, so a friend already listed gets no second entry.
                exists = selectableFriends[j].Id == friendsAvailable[i].Id;
                if(exists)
                {
                    break;
                }
            }

            if (exists)
            {
                continue;
            }

            UISelectableFriend selectable = Instantiate<UISelectableFriend>(selectableFriendsPrefab);

            Friends.Friend friend = friendsAvailable[i];
            bool isImageLoadedInMap = friend.Texture != null;
            selectable.Setup(friend.Id, friend.Name, isImageLoadedInMap);
            // SetParent keeps world scale by default, so local scale is reset to one to match the
            // grid.
            selectable.transform.SetParent(contentTransform);
            selectable.transform.localScale = Vector3.one;
            // The listener is added once per new entry, because existing ids are skipped above.
            selectable.SelectedToggle.onValueChanged.AddListener(OnFriendToggled);

            ArrayUtility.Add(ref selectableFriends, selectable);
        }
    }

    void OnBackButtonClicked(params object[] objs)
    {
        if (onSendToFriends != null)
        {
            onSendToFriends(false, new long[]{ -1 });
        }

        SetVisibility(false);
    }

    void OnSendButtonClicked(params object[] objs)
    {

        // With nothing checked, Send does nothing and the form stays open.
        bool somethingSelected = false;
        for (int i = 0; i < selectableFriends.Length; i++)
        {
            if (selectableFriends[i].SelectedToggle.isOn)
            {
                somethingSelected = true;
                break;
            }
        }

        if (!somethingSelected)
        {
            return;
        }

        long[] gifts = new long[0];

        for (int i = 0; i < selectableFriends.Length; i++)
        {
            if (selectableFriends[i].SelectedToggle.isOn)
            {
                ArrayUtility.Add(ref gifts, selectableFriends[i].Id);
            }
        }

        if (gifts.Length > 0 && onSendToFriends != null)
        {
            onSendToFriends(true, gifts);
        }

        SetVisibility(false);
    }

    void OnFriendToggled(bool value)
    {
        if (ignoreSingleToggle)
        {
            return;
        }

        int count = 0;
        for (int i = 0; i < selectableFriends.Length; i++)
        {
            if (selectableFriends[i].SelectedToggle.isOn)
            {
                count++;
            }
        }

        bool allToggled = count == selectableFriends.Length;
        if (checkAllToggle.isOn != allToggled)
        {
            // The flag is set only when the value really changes. Unity's Toggle raises
            // onValueChanged only on a change, so a flag set for an unchanged value would linger
            // and swallow the next user click on check-all.
            ignoreAllToggle = true;
            checkAllToggle.isOn = allToggled;
        }
    }

    void OnCheckAllToggled(bool value)
    {
        if (ignoreAllToggle)
        {
            ignoreAllToggle = false;
            return;
        }

        // Each assignment below may raise OnFriendToggled; the flag makes those calls return early
        // instead of recounting against a half-updated list.
        ignoreSingleToggle = true;
        for (int i = 0; i < selectableFriends.Length; i++)
        {
            selectableFriends[i].SelectedToggle.isOn = value;
        }
        ignoreSingleToggle = false; 
    }

    void Show()
    {
        // Adds friends that arrived since the last update before refreshing the image flags of
        // every entry.
        OnFriendsUpdated();

        if (selectableFriends == null)
        {
            return;
        }

        for (int i = 0; i < selectableFriends.Length; i++)
        {            
            UISelectableFriend selectable = selectableFriends[i];
            // GetFriend is assumed to find every listed id; a friend that has been removed since
            // would make friend.Texture fail.
            Friends.Friend friend = MonoSingleton<Friends>.Instance.List.GetFriend(selectable.Id);
            selectable.ImageLoadedInMap = friend.Texture != null;
            selectable.SetVisible();
        }

        // Every entry was just made visible, so this hides again the ones outside the mask.
        UpdateFriendsIcons();
    }

    void Hide()
    {
        if (selectableFriends == null)
        {
            return;
        }
    }

    protected override void OnAnimationCompleted(bool visible)
    {
        base.OnAnimationCompleted(visible);

        // After the show animation, visibility is recomputed from the scroll position; after the
        // hide animation, every entry is made invisible.
        if (visible)
        {
            UpdateFriendsIcons();
        }
        else
        {
            for (int i = 0; i < selectableFriends.Length; i++)
            {
                UISelectableFriend selectable = selectableFriends[i];
                selectable.SetInvisible();
            }
        }
    }

    public override void SetVisibility(bool visible, bool immediately = false)
    {
        base.SetVisibility(visible, immediately);

        if(visible)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }
}
