/*
 * Tracks one asset load for AssetLoader.GetAsync. The load is either an asynchronous Resources
 * request, a synchronous Resources load when no Pro license is reported, a WWW download for other
 * locations, or an object already in the cache. IsDone polls whichever one is active. The first
 * time it reports finished, it calls onAssetLoaded with the asset, Object, and whether Object is
 * non-null.
 */
using UnityEngine;
using System;
using Data;

public class AsyncAssetRequest
{
    #region Fields

    UnityEngine.Object cachedObject;
    ResourceRequest request;
    UnityEngine.Object resourceObject;
    WWW www;
    Asset asset;
    bool isCalled;

    public Action<Asset, UnityEngine.Object, bool> onAssetLoaded;

    #endregion

    #region Constructors

    public AsyncAssetRequest(Asset asset)
    {
        string path = AssetLoader.GetAssetPath(asset);

        this.asset = asset;

        if(asset.Location == EAssetLocation.Resources)
        {
            if(Application.HasProLicense())
            {
                request = Resources.LoadAsync(path);
            }
            else
            {
                // The object is ready now, but onAssetLoaded still fires only on the first IsDone
                // call, so a handler added after construction is not missed.
                resourceObject = Resources.Load(path);
            }
        }
        else
        {
            www = new WWW(path);
        }
    }

    public AsyncAssetRequest(UnityEngine.Object obj)
    {
        this.cachedObject = obj;
    }

    #endregion

    #region Public Methods

    public bool IsDone()
    {
        // With no request or download, as for cached or synchronous loads, the request counts as
        // finished.
        bool done = true;

        if(request != null)
        {
            done = request.isDone;
        }
        else if(www != null)
        {
            done = www.isDone;
        }

        if(done == true && isCalled == false)
        {
            isCalled = true;
            if(onAssetLoaded != null)
            {
                onAssetLoaded(asset, Object, Object != null);
            }
        }

        return done;
    }

    #endregion

    #region Public Properties

    public UnityEngine.Object Object
    {
        get
        {
            if(request != null)
            {
                return request.asset;
            }
            else if(www != null)
            {
                return null;
            }
            else if(resourceObject != null)
            {
                return resourceObject;
            }
            else
            {
                return cachedObject;
            }
        }
    }

    #endregion
}
