/*
 * Title-screen form. Its Setup coroutine loads and instantiates a start-world asset. Tap-to-start
 * hides this form and the world and shows the overlay form; when the hide animation completes, the
 * form hides the overlay and opens the map and base forms. Hiding through this class's override
 * limits the camera to the UI layer and destroys and unloads the world. In debug builds, two
 * developer buttons either unlock all worlds, levels and equipment or wipe saved prefs. Close
 * quits the application.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIFormMain : UIForm
{
    #region Inspector
    [SerializeField, Header("Button")]
    private UIButton buttonTapToStart = null;

    [SerializeField, Header("Buttons (Developer")]
    private UIButton devButtonUnlock = null;
    [SerializeField]
    private UIButton devButtonClear = null;

    [PAAsset, SerializeField, Header("Asset")]
    private int assetWorldId = -1;

    // Loaded asset
    private GameObject loadedAsset;
    private UIStartWorld startWorld;
    #endregion

    protected override void Awake()
    {
        base.Awake();

        buttonTapToStart.onClicked += OnTapToStartClicked;

        // The developer buttons are wired only in debug builds and hidden otherwise; their
        // handlers check the build type again.
        if (Debug.isDebugBuild)
        {
            devButtonUnlock.onClicked += OnDevButtonUnlockClicked;
            devButtonClear.onClicked += OnDevButtonClearClicked;
        }
        else
        {
            devButtonUnlock.gameObject.SetActive(false);
            devButtonClear.gameObject.SetActive(false);
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Run as a coroutine; it yields one frame after instantiating the world.
    /// </summary>
    public IEnumerator Setup()
    {
        // Load world asset
        Data.Asset asset = DataStorage.Assets.Get(assetWorldId);
        loadedAsset = AssetLoader.Get(asset) as GameObject;

        GameObject instantiatedAsset = Instantiate<GameObject>(loadedAsset);
        // Null if the instantiated object has no UIStartWorld; later code checks for null before
        // using it.
        startWorld = instantiatedAsset.GetComponent<UIStartWorld>();

        yield return null;
    }

    #region Events
    public override void Close()
    {
        base.Close();

        Application.Quit();
    }

    void OnTapToStartClicked(params object[] obj)
    {
        // Only do action if not animating
        if (IsAnimating() || (startWorld != null && !startWorld.HasIntroPlayed))
        {
            // Taps are ignored while the form animates or before the world's intro has played.
            return;
        }

        // Hide main layout; the start world is unloaded once the animation ends
        base.SetVisibility(false);
        // The world object is only hidden here. Calling base.SetVisibility above skips this
        // class's override, so destroying the world waits for the animation to end.
        if (startWorld != null)
        {
            startWorld.Hide();
        }

        // Hide button
        buttonTapToStart.GetComponentInChildren<Text>().enabled = false;            

        // Additive : Show layout for main (overlay) : Currency, Energy, etc.
        UIFormMainOverlay mainOverlay = MonoSingleton<UIManager>.Instance.GetForm<UIFormMainOverlay>();
        // The overlay is shown on top of this form, not in place of it.
        mainOverlay.SetVisibility(true);
    }

    protected override void OnAnimationCompleted(bool visible)
    {
        base.OnAnimationCompleted(visible);

        // Show interstitial ad
        if (MonoSingleton<AdsManager>.Instance != null)
        {
            // Runs on every completed animation, both showing and hiding.
            MonoSingleton<AdsManager>.Instance.ShowInterstitial(Data.EAdPlacement.startup, false);
        }

        // The map UI opens once the hide animation ends. The immediate SetVisibility(false) then
        // unloads the start world.
        if (!visible)
        {
            // Hide main overlay
            SetVisibility(false, true);
            UIFormMainOverlay mainOverlay = MonoSingleton<UIManager>.Instance.GetForm<UIFormMainOverlay>();
            mainOverlay.SetVisibility(false);
            // Show map
            UIFormMap map = MonoSingleton<UIManager>.Instance.GetForm<UIFormMap>();
            map.SetVisibility(true);
            // Map icons are set up after the map form is made visible.
            map.MapSetupIcons();
           
            // Show map ui base
            UIFormBase formBase = MonoSingleton<UIManager>.Instance.GetForm<UIFormBase>();
            formBase.SetVisibility(true);
        }
    }

    void OnDevButtonUnlockClicked(params object[] objs)
    {
        if (!Debug.isDebugBuild)
        {
            return;
        }

        // Set all worlds and levels as accesible
        for (int w = 0; w < DataStorage.Worlds.Count; w++)
        {
            Data.World world = DataStorage.Worlds.GetAt(w);
            Prefs.SetWorldUnlocked(world.Id, true);
            for (int l = 0; l < world.Count; l++)
            {
                Data.LevelInfo levelInfo = world.GetAt(l);
                Prefs.SetLevelUnlocked(world.Id, levelInfo.Id, true);
                Prefs.SetLevelPoints(world.Id, levelInfo.Id, 0);
                Prefs.SetLevelStars(world.Id, levelInfo.Id, 0);
            }
        }
        // Reloads world data from prefs so the in-memory state matches the changes just written.
        DataStorage.Worlds.LoadPrefsData();

        // Unlock all equipment
        for (int i = 0; i < DataStorage.Equipment.Count; i++)
        {
            Data.Equipment eq = DataStorage.Equipment.GetAt(i);
            Prefs.SetEquipmentUnlocked(eq.Id, true);
        }
    }

    void OnDevButtonClearClicked(params object[] objs)
    {
        if (!Debug.isDebugBuild)
        {
            return;
        }

        // Wipes every saved pref, then reloads world data and refreshes the currency display from
        // the now-empty prefs.
        CPlayerPrefs.DeleteAll();
        DataStorage.Worlds.LoadPrefsData();
        UIFormBase formBase = MonoSingleton<UIManager>.Instance.GetForm<UIFormBase>();
        formBase.SetCurrency(Prefs.GetSoftCurrency(), Prefs.GetHardCurrency(), true);
    }

    private void OnPopupErrorClosed()
    {
        UIFormMain fMain = MonoSingleton<UIManager>.Instance.GetForm<UIFormMain>();
        fMain.SetVisibility(true);
    }

    public override void SetVisibility(bool visible, bool immediately = false)
    {
        base.SetVisibility(visible, immediately);

        if (visible)
        {
            UIFormBase formBase = MonoSingleton<UIManager>.Instance.GetForm<UIFormBase>();
            // Showing this form also shows the base form with its IAP button enabled.
            formBase.EnableIAPButton(true);
            formBase.SetVisibility(true);
        }
        else
        {
            // Unload world asset
            Camera.main.cullingMask = 1 << LayerMask.NameToLayer("UI");
            // The instance is destroyed before its source asset is unloaded, and
            // UnloadUnusedAssets then frees what no longer has a reference. The camera is limited
            // to the UI layer whether or not a world was loaded.
            if (startWorld != null)
            {
                Destroy(startWorld.gameObject);
                startWorld = null;
                AssetLoader.Unload(loadedAsset);
                loadedAsset = null;
                Resources.UnloadUnusedAssets();
            }
        }
    }
    #endregion
}
