/*
 * Checks the asset loading path through the loader. Synchronous gets return one cached object per
 * asset until it is unloaded, and an async request for an asset already cached is done at once. A
 * streaming asset gives a full path but no object, and a prop atlas resolves its prefabs only
 * while it is loaded. Prefabs are registered by path through the Prefab helper before the loader
 * is asked for them.
 */
using Data;
using UnityEngine;
using Xunit;

/// <summary>
/// AssetLoader and AsyncAssetRequest load, cache and unload the assets the data lists.
/// </summary>
public class AssetLoadingTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this resets the scene and the loader cache
	/// each time; otherwise an object cached by one test could make another test's Assert.Same
	/// checks pass or fail.
	/// </summary>
	public AssetLoadingTests()
	{
		Scene.Clear();
		AssetLoader.Clear();
	}

	/// <summary>
	/// Registers an inactive object under the resource path and returns it, so tests can compare
	/// the loader's result with it by reference.
	/// </summary>
	private static GameObject Prefab(string path)
	{
		GameObject prefab = new GameObject(path);
		prefab.SetActive(false);
		Resources.Add(path, prefab);
		return prefab;
	}

	[Fact]
	public void AssetsLoadCacheAndUnload()
	{
		Asset texture = DataStorage.Assets.Get(1);
		Object loaded = AssetLoader.Get(texture);

		Assert.IsType<Texture2D>(loaded);
		Assert.Same(loaded, AssetLoader.Get(texture));
		AsyncAssetRequest cached = AssetLoader.GetAsync(texture);
		Assert.True(cached.IsDone());
		Assert.Same(loaded, cached.Object);

		AssetLoader.Unload(loaded);
		// After Unload the next Get must give a new object, so NotSame shows the cached entry was
		// dropped.
		Assert.NotSame(loaded, AssetLoader.Get(texture));
	}

	[Fact]
	public void AsyncRequestCachesOnceDone()
	{
		GameObject prefab = Prefab("Weapons/Axe");
		Asset axe = DataStorage.Assets.Get(3);
		int calls = 0;

		AsyncAssetRequest request = AssetLoader.GetAsync(axe);
		request.onAssetLoaded += (asset, obj, success) => calls++;
		Assert.True(request.IsDone());
		Assert.True(request.IsDone());
		Assert.Equal(1, calls);
		Assert.Same(prefab, request.Object);
		Assert.Same(prefab, AssetLoader.Get(axe));

		AssetLoader.Clear();
		// The prefab is still registered in Resources under the same path, so Get after clearing
		// the cache is expected to return that same instance.
		Assert.Same(prefab, AssetLoader.Get(axe));
	}

	[Fact]
	public void StreamingAssetsLoadOnlyAsynchronously()
	{
		Asset video = DataStorage.Assets.Get(4);

		Assert.Null(AssetLoader.Get(video));
		Assert.EndsWith("StreamingAssets/Videos/Intro.mp4", AssetLoader.GetAssetPath(video));
		AsyncAssetRequest request = AssetLoader.GetAsync(video);
		Assert.True(request.IsDone());
		Assert.Null(request.Object);
		Assert.Equal("Textures/Blank", AssetLoader.GetAssetPath(DataStorage.Assets.Get(1)));
	}

	[Fact]
	public void PropAtlasLoadsItsPrefabsAndUnloads()
	{
		GameObject rock = new GameObject("Rock");
		GameObject atlasPrefab = Prefab("Props/PropAtlas1");
		Loader.Set(atlasPrefab.AddComponent<PropAtlasBehaviour>(), "prefabs", new[] { rock });
		PropList props = FFJson.Json.Deserialize<PropList>(
			"{ \"atlases\": [ { \"_id\": 7, \"_assetId\": 2, \"assets\": [ { \"_id\": 40, \"_prefabIndex\": 0 }, { \"_id\": 41, \"_prefabIndex\": 3 } ] } ] }");
		PropAtlas atlas = props.GetAtlas(7);

		// GetPrefab returns null before Load, for prefab index 3 when the atlas holds one prefab,
		// and for the unknown atlas id 8.
		Assert.Null(props.GetPrefab(7, 40));
		atlas.Load();
		Assert.True(atlas.IsLoaded);
		Assert.Same(rock, props.GetPrefab(7, 40));
		Assert.Null(props.GetPrefab(7, 41));
		Assert.Null(props.GetPrefab(8, 40));

		atlas.Unload();
		Assert.False(atlas.IsLoaded);
		Assert.Null(props.GetPrefab(7, 40));
	}
}
