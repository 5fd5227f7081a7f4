/*
 * Loads Unity objects described by Asset records and caches them per storage location, so a
 * repeated request for the same path returns the cached object. Get loads synchronously and only
 * from Resources. GetAsync returns an AsyncAssetRequest, and when a caller polls IsDone and the
 * load has finished, OnAssetLoaded stores the result. Each location keeps a Location cache of
 * paths and objects at matching indexes. Unload and Clear drop cache entries and, depending on the
 * location, unload or destroy the objects.
 */
using UnityEngine;
using System;
using System.Collections;
using Data;

public static class AssetLoader
{
    #region Fields

    /// <summary>
    /// Indexed by the numeric value of EAssetLocation. Unload and Clear cast the index back, so the
    /// order must follow the enum, and a location value above 1 has no entry.
    /// </summary>
    static Location[] locations = new Location[]
    {
        new Location(),
        new Location()
    };

    #endregion

    #region Public Methods

    public static UnityEngine.Object Get(Asset asset)
    {
        UnityEngine.Object obj = locations[(byte)asset.Location].Get(asset.Path);
        if(obj != null)
        {
            return obj;
        }

        string path = GetAssetPath(asset);
        // Only Resources is loaded here. Any other location logs a warning and, with no cached
        // copy, returns null.
        if(asset.Location == EAssetLocation.Resources)
        {
            obj = Resources.Load(path);
        }
        else
        {
            Debug.LogWarning("Synchronous loading from StreamingAssets is now available!");
        }

        // Failed loads are not cached, so the next call tries again.
        if(obj != null)
        {
            locations[(byte)asset.Location].Add(asset.Path, obj);
        }

        return obj;
    }

    public static AsyncAssetRequest GetAsync(Asset asset)
    {
        UnityEngine.Object obj = locations[(byte)asset.Location].Get(asset.Path);
        if(obj != null)
        {
            // A cached hit gets no handler, since the object is already stored.
            return new AsyncAssetRequest(obj);
        }

        AsyncAssetRequest request = new AsyncAssetRequest(asset);
        // The result is cached only once a caller polls IsDone and sees the load finished.
        request.onAssetLoaded += OnAssetLoaded;

        return request;
    }

    public static void Unload(UnityEngine.Object obj)
    {
        for (int i = 0; i < locations.Length; i++)
        {
            // The search stops at the first location whose cache held the object.
            if(locations[i].Unload((EAssetLocation)i, obj))
            {
                break;
            }
        }
    }

    #endregion

    #region Handlers

    private static void OnAssetLoaded(Asset asset, UnityEngine.Object obj, bool success)
    {
        if(success == false)
        {
            return;
        }

        locations[(byte)asset.Location].Add(asset.Path, obj);
    }

    #endregion

    #region Public Methods

    public static void Clear()
    {
        for (int i = 0; i < locations.Length; i++)
        {
            locations[i].Clear((EAssetLocation)i);
        }
    }

    public static string GetAssetPath(Asset asset)
    {
        string path = asset.Path;

        if(asset.Location == EAssetLocation.Resources)
        {
            if(System.IO.Path.HasExtension(path))
            {
                // Resources paths drop the extension: "UI/coin.png" becomes "UI/coin".
                path = path.Remove(path.LastIndexOf('.'));
            }
        }
        else
        {
            // Other locations use the full path under the StreamingAssets folder.
            path = Application.streamingAssetsPath + "/" + asset.Path;
        }

        return path;
    }

    #endregion

    #region Nested Types

    private class Location
    {
        #region Fields

        /// <summary>
        /// These are parallel lists: the object at index i was loaded from the path at index i. Add
        /// does not check for duplicates, and Get returns the first match.
        /// </summary>
        ArrayList paths = new ArrayList();
        ArrayList objects = new ArrayList();

        #endregion

        #region Public Methods

        public void Add(string path, UnityEngine.Object obj)
        {
            paths.Add(path);
            objects.Add(obj);
        }

        public UnityEngine.Object Get(string path)
        {
            int index = paths.IndexOf(path);
            return (index != -1) ? (UnityEngine.Object)objects[index] : null;
        }

        public bool Unload(EAssetLocation location, UnityEngine.Object obj)
        {
            int index = objects.IndexOf(obj);
            if(index != -1)
            {
                paths.RemoveAt(index);
                objects.RemoveAt(index);

                if(location == EAssetLocation.Resources)
                {
                    GameObject goObj = obj as GameObject;
                    if(goObj != null)
                    {
                        // Drops these local references before the sweep of unused Resources
                        // assets.
                        goObj = null;
                        obj = null;

                        Resources.UnloadUnusedAssets();
                    }
                    else
                    {
                        Resources.UnloadAsset(obj);
                    }
                }
            }

            return ( index != -1 );
        }

        public void Clear(EAssetLocation location)
        {
            if(location == EAssetLocation.Resources)
            {
                for (int i = 0; i < objects.Count; i++)
                {
                    UnityEngine.Object obj = (UnityEngine.Object)objects[i];
                    // For Resources, only textures are released here; for other locations, every
                    // cached object is destroyed.
                    if((obj is Texture))
                    {
                        Resources.UnloadAsset(obj);
                    }
                }
            }
            else
            {
                for (int i = 0; i < objects.Count; i++)
                {
                    UnityEngine.Object.Destroy((UnityEngine.Object)objects[i]);
                }
            }

            paths.Clear();
            objects.Clear();
        }

        #endregion
    }

    #endregion
}
