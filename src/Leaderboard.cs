/*
 * Keeps one cached leaderboard per level and carries it across scene loads, filling it from saved
 * prefs, from the web backend and, optionally, from made-up rows. RefreshLeaderboards rebuilds
 * every cached board from the level data on Start and whenever the login state changes. Fetch asks
 * the backend for one level, and OnLevelGetCompleted merges the answer into the cached board,
 * saves it to prefs and tells onGetLeaderboardComplete listeners. The player's own rows are found
 * by the Facebook id from Prefs, renamed to the localized custom name and kept at no fewer points
 * than the local level score.
 */
using System;
using UnityEngine;

public class Leaderboard : MonoSingleton<Leaderboard> {

    [Header("Fill")]
    [SerializeField]
    private bool useFill = false;

    [SerializeField]
    [Header("Maximum")]
    private int maximum = 5;

    [SerializeField]
    private string[] fillNames = new string[0];

    [Header("Naming")]
    [SerializeField]
    private bool useCustomPlayerName = true;

    [SerializeField]
    [PALocalization]
    private string customPlayerNameKey = "YOU";

    /// <summary>
    /// One board per level, in world-then-level order. RefreshLeaderboards replaces the whole
    /// array, and GetEntry searches it linearly.
    /// </summary>
    private Entry[] entries = new Entry[0];

    /// <summary>
    /// Called with the world id, the level id and whether the request succeeded. It is not called
    /// when a successful answer is dropped because the level is unknown or the rows are unchanged.
    /// </summary>
    public Action<int, int, bool> onGetLeaderboardComplete;

    /// <summary>
    /// Shown for the player until OnLanguageUpdated replaces it with the localized text of
    /// customPlayerNameKey, or with the key itself when no translation exists.
    /// </summary>
    private string customPlayerName = "You";

    /// <summary>
    /// A second copy destroys its own GameObject before base.Awake runs, so the first instance is
    /// the one kept and carried across scene loads.
    /// </summary>
    protected override void Awake() {
        if (Instance != null && !Instance.Equals(this)) {
            Destroy(gameObject);
            return;
        }

        base.Awake();
        DontDestroyOnLoad(gameObject);
    }

    private void Start() {
        RefreshLeaderboards();
        WebBackendHandler.Instance.onLoggedInChanged += OnLoggedInChanged;
        Localization.AddListener(OnLanguageUpdated);
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        if (WebBackendHandler.Instance != null) {
            WebBackendHandler.Instance.onLoggedInChanged -= OnLoggedInChanged;
        }
        Localization.RemoveListener(OnLanguageUpdated);
    }

    /// <summary>
    /// The board is marked dirty before the check, so each call makes the backend request for up to
    /// maximum rows; the reply arrives in OnLevelGetCompleted.
    /// </summary>
    public void Fetch(int worldId, int levelId) {
        Entry entry = GetEntry(worldId, levelId);
        entry.MarkAsDirty();
        if (entry.IsDirty) {
            WebBackendHandler.Instance.GetLevelPoints(worldId, levelId, maximum, OnLevelGetCompleted);
        }
    }

    /// <summary>
    /// Stores new local points in the player's rows and re-sorts them; levels without a board are
    /// left alone.
    /// </summary>
    public void MarkAsDirty(int worldId, int levelId, int playerPoints) {
        Entry entry = GetEntry(worldId, levelId);
        if (entry != null) {
            entry.SetPlayerPoints(playerPoints);
            entry.MarkAsDirty();
        }
    }

    public Entry GetEntry(int worldId, int levelId) {
        for (int i = 0; i < entries.Length; i++) {
            Entry entry = entries[i];
            if (entry.WorldId == worldId && entry.LevelId == levelId) {
                return entry;
            }
        }
        return null;
    }

    /// <summary>
    /// The array is sized by GetLevelCount, which must equal the sum of all world counts for the
    /// nested loop to fill every slot without running past the end.
    /// </summary>
    public void RefreshLeaderboards() {
        Data.WorldList worlds = DataStorage.Worlds;
        entries = new Entry[worlds.GetLevelCount()];
        int counter = 0;

        for (int i = 0; i < worlds.Count; i++) {
            Data.World world = worlds.GetAt(i);
            for (int j = 0; j < world.Count; j++) {
                Data.LevelInfo levelInfo = world.GetAt(j);
                entries[counter] = CreateLeaderboardEntry(levelInfo);
                counter++;
            }
        }
    }

    /// <summary>
    /// When logged in with a saved board, the Entry constructor loads that board from prefs.
    /// Otherwise the board starts with one row for the player, holding the local level score at
    /// position 1, optionally padded with fill rows. The seed (WorldId + 1) * (Id + 1) gives 3 for
    /// world 0 level 2, and the +1 stops a world or level 0 from making the seed 0. Both paths mark
    /// the board dirty.
    /// </summary>
    private Entry CreateLeaderboardEntry(Data.LevelInfo li) {
        if (WebBackendHandler.Instance.IsLoggedIn && Prefs.HasLeaderboardEntry(li.WorldId, li.Id)) {
            return new Entry(li.WorldId, li.Id, useFill, true);
        }

        WebDataLevelGet.Entry[] webEntries = new WebDataLevelGet.Entry[] {
            new WebDataLevelGet.Entry(Prefs.GetFacebookId(), customPlayerName, Prefs.GetFacebookImage(), li.Points)
        };
        webEntries[0].SetPosition(1);

        if (useFill) {
            AddFillEntries(ref webEntries, li, 1, (li.WorldId + 1) * (li.Id + 1));
        }

        Entry entry = new Entry(li.WorldId, li.Id, webEntries, true);
        entry.Sort();
        return entry;
    }
    
    private void AddFillEntries(ref WebDataLevelGet.Entry[] entries, Data.LevelInfo li, int from, int seed) {
        // Nothing is added when the board already holds maximum rows or no names are configured.
        if (entries.Length == maximum || fillNames.Length == 0) {
            return;
        }

        ArrayUtility.Resize(ref entries, maximum);

        // Objectives are loaded only for this call, and they are unloaded at the end when they
        // were not loaded on entry.
        bool wasLoaded = li.Objectives.Length != 0;
	    if (!wasLoaded) {
		    li.LoadObjectives();
	    }

        // A copy is shuffled, so each level's names come from the same order.
        string[] names = (string[])fillNames.Clone();
        ArrayUtility.Shuffle(names, seed);

        // Fill scores range from the first to the third objective value. With fewer than three
        // objectives both bounds stay 0, so every fill row gets 0 points.
        int minValue = 0;
        int maxValue = 0;
        if (li.Objectives.Length >= 3) {
            minValue = Mathf.RoundToInt(li.Objectives[0].Value);
            maxValue = Mathf.RoundToInt(li.Objectives[2].Value);
        }

        // Slots from the first free index up to maximum - 1 each get a fill row whose id is its
        // slot index and whose name wraps around the shuffled list. The score uses index i - 1
        // over maximum - 2 steps: with maximum 5 and from 1, i = 1..4 gives fractions 0, 1/3, 2/3
        // and 1, so objectives 1000 and 4000 yield 1000, 2000, 3000 and 4000.
        for (int i = from; i < maximum; i++) {
            entries[i] = new WebDataLevelGet.Entry(i, names[i % names.Length], string.Empty, GetPoints(i - 1, maximum - 2, minValue, maxValue));
        }

	    if (!wasLoaded) {
		    li.UnloadObjectives(false);
	    }
    }

    /// <summary>
    /// Interpolates linearly, then rounds to the nearest multiple of 50. With min 1000, max 2000
    /// and index 1 of 3, the lerp gives 1333.3, which rounds to 1333; 1333 / 50 = 26.66 rounds to
    /// 27, so the result is 1350.
    /// </summary>
    private int GetPoints(int index, int count, int minValue, int maxValue) {
        int unrounded = Mathf.RoundToInt(Mathf.Lerp(minValue, maxValue, (float)index / count));
		return Mathf.RoundToInt(unrounded / 50f) * 50;
    }

    /// <summary>
    /// World and level come from the request's own parameters, so the reply is matched to the board
    /// it was asked for.
    /// </summary>
    private void OnLevelGetCompleted(WebRequest<WebDataLevelGet> request) {
        int worldId = request.GetParameter("WorldId").IntValue;
        int levelId = request.GetParameter("LevelId").IntValue;
        
        if (!request.IsError) {
            WebDataLevelGet data = request.Data;
            WebDataLevelGet.Entry[] webEntries = data.Entries;

			Data.World world = DataStorage.Worlds.Get(worldId);
            if (world == null) {
                return;
            }

			Data.LevelInfo levelInfo = world.Get(levelId);
            if (levelInfo == null) {
                return;
            }

            // Padding starts after the rows the backend returned and uses the same seed as
            // CreateLeaderboardEntry, so the fill rows match those shown offline.
            if (useFill) {
                AddFillEntries(ref webEntries, levelInfo, data.Entries.Length, (levelInfo.WorldId + 1) * (levelInfo.Id + 1));
            }

            Entry entry = new Entry(levelInfo.WorldId, levelInfo.Id, webEntries, false);
            entry.Sort();

            Entry origEntry = GetEntry(worldId, levelId);
            // Set returns false when the new rows have the same ids in the same order as the
            // cached ones. Nothing is saved then, and listeners are not told.
            if (!origEntry.Set(entry.Entries, useCustomPlayerName, customPlayerName)) {
                return;
            }
            origEntry.Save();
        }

        // Also reached when the request failed, with the success flag false.
        if (onGetLeaderboardComplete != null) {
            onGetLeaderboardComplete(worldId, levelId, !request.IsError);
        }
    }

    private void OnLoggedInChanged(bool isLoggedIn) {
        RefreshLeaderboards();
    }
    
    /// <summary>
    /// Registered with Localization in Start. Renames the player's rows in every cached board at
    /// once.
    /// </summary>
    private void OnLanguageUpdated() {
        if (!Localization.TryGet(customPlayerNameKey, out customPlayerName)) {
            customPlayerName = customPlayerNameKey;
        }

        if (useCustomPlayerName) {
            for (int i = 0; i < entries.Length; i++) {
                Entry entry = entries[i];
                for (int j = 0; j < entry.Entries.Length; j++) {
                    WebDataLevelGet.Entry webEntry = entry.Entries[j];
                    if (webEntry.Id == Prefs.GetFacebookId()) {
                        webEntry.SetName(customPlayerName);
                    }
                }
            }
        }
    }

    /// <summary>
    /// One level's board: its world and level ids, the rows sorted by points, and a dirty flag that
    /// MarkAsDirty sets and that Set clears when it accepts new rows.
    /// </summary>
    [Serializable]
    public class Entry {

        [Header("Level Identifier")]
        [SerializeField] private int _worldId;
        [SerializeField] private int _levelId;

        [Header("Entries")]
        [SerializeField] private WebDataLevelGet.Entry[] _entries = new WebDataLevelGet.Entry[0];

        /// <summary>
        /// Starts with no rows unless logged in with a saved board, in which case Load reads the
        /// board from prefs.
        /// </summary>
        public Entry(int worldId, int levelId, bool useFill, bool isDirty) {
            _worldId = worldId;
            _levelId = levelId;
            IsDirty = isDirty;

            if (WebBackendHandler.Instance.IsLoggedIn && Prefs.HasLeaderboardEntry(_worldId, _levelId)) {
                Load(useFill);
            }
        }

        public Entry(int worldId, int levelId, WebDataLevelGet.Entry[] entries, bool isDirty) {
            _worldId = worldId;
            _levelId = levelId;
            _entries = entries;
            IsDirty = isDirty;
        }
        
        public int WorldId { get { return _worldId; } }
        public int LevelId { get { return _levelId; } }
        public WebDataLevelGet.Entry[] Entries { get { return _entries; } }

        public bool IsDirty { get; private set; }

        /// <summary>
        /// Accepts new rows, renames the player's rows when asked, and raises any player row below
        /// the locally stored level score to that score before re-sorting. Returns true when the
        /// rows were taken, and callers use this to decide whether to save.
        /// </summary>
        public bool Set(WebDataLevelGet.Entry[] entries, bool useCustomPlayerName, string customPlayerName) {
            if (IsEqual(_entries, entries)) {
                return false;
            }

            _entries = entries;
            IsDirty = false;

            long id = Prefs.GetFacebookId();
            if (useCustomPlayerName) {
                for (int i = 0; i < _entries.Length; i++) {
                    WebDataLevelGet.Entry entry = _entries[i];
                    if (entry.Id != id) {
                        continue;
                    }

                    entry.SetName(customPlayerName);
                }
            }

            for (int i = 0; i < _entries.Length; i++) {
                WebDataLevelGet.Entry entry = _entries[i];
                if (entry.Id != id) {
                    continue;
                }

                // A server score lower than the local best is replaced by the local one, so the
                // player's row never shows less than LevelInfo.Points. A missing world or level
                // leaves the score as sent.
                Data.World world = DataStorage.Worlds.Get(_worldId);
                if (world != null) {
                    Data.LevelInfo info = world.Get(_levelId);
                    if (info != null && entry.Points < info.Points) {
                        entry.SetPoints(info.Points);
                    }
                }
            }

            Sort();
            return true;
        }

        /// <summary>
        /// Overwrites the score of each player row, whether lower or higher, and re-sorts only when
        /// such a row was found.
        /// </summary>
        public void SetPlayerPoints(int points) {
            long id = Prefs.GetFacebookId();
            bool needResort = false;
            for (int i = 0; i < _entries.Length; i++) {
                WebDataLevelGet.Entry entry = _entries[i];
                if (entry.Id == id) {
                    entry.SetPoints(points);
                    needResort = true;
                }
            }

			if (needResort) {
                Sort();
            }
        }

        /// <summary>
        /// Orders rows by points descending, breaks ties by name descending, then numbers positions
        /// from 1. For example, 300 Ann, 500 Ann and 500 Bob become Bob 1, Ann 2, Ann 3.
        /// </summary>
        public void Sort() {
            Array.Sort(_entries, (WebDataLevelGet.Entry e0, WebDataLevelGet.Entry e1) => {
                int cmp = e1.Points.CompareTo(e0.Points);
                return cmp == 0 ? e1.Name.CompareTo(e0.Name) : cmp;
            });

            for (int i = 0; i < _entries.Length; i++) {
                _entries[i].SetPosition(i + 1);
            }
        }
        
        public void MarkAsDirty() {
            IsDirty = true;
        }

        public void Load(bool useFill) {
            WebDataLevelGet.Entry[] data = new WebDataLevelGet.Entry[0];
            // The current rows are kept when prefs have no saved board.
            if (Prefs.TryGetLeaderboardEntry(_worldId, _levelId, out data)) {
                // Without fill, saved rows with an id of 5 or less are dropped unless they are the
                // player's. Fill rows take their slot index as id, so when maximum is at most 6
                // this removes all of them.
                if (!useFill) {
                    System.Collections.ArrayList kept = new System.Collections.ArrayList(data.Length);
                    for (int i = 0; i < data.Length; i++) {
                        WebDataLevelGet.Entry entry = data[i];
                        if (entry.Id == Prefs.GetFacebookId() || entry.Id > 5) {
                            kept.Add(entry);
                        }
                    }
                    data = (WebDataLevelGet.Entry[])kept.ToArray(typeof(WebDataLevelGet.Entry));
                }

                _entries = data;
            }
        }

        public void Save() {
            Prefs.SetLeaderboardEntry(_worldId, _levelId, _entries);
        }

        /// <summary>
        /// Compares only ids, position by position, so the same players in the same order count as
        /// equal even when their points differ.
        /// </summary>
        private bool IsEqual(WebDataLevelGet.Entry[] before, WebDataLevelGet.Entry[] after) {
            if (before.Length != after.Length) {
                return false;
            }

            for (int i = 0; i < before.Length; i++) {
                WebDataLevelGet.Entry e0 = before[i];
                WebDataLevelGet.Entry e1 = after[i];
                if (!e0.Id.Equals(e1.Id)) {
                    return false;
                }
            }

            return true;
        }
    }
}
