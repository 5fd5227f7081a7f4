/*
 * Builds the map from saved prefs and checks what the markers show for each level state. It also
 * checks where the player icon stands, how a pointer drag moves the camera, and that the ambience
 * clip follows the world in view and stops while the camera is disabled. Marker taps are checked
 * through press scaling, sound and click events, and are ignored when a marker is not interactable
 * or camera input is off. The boat is checked sailing to a newly unlocked world after tap to
 * start.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The map's markers show the saved progress, the player's icon stands at the last unlocked level,
/// the camera drags within its restrictions, the ambience follows the world in view, and taps press
/// and click markers; the boat sails to a newly unlocked world.
/// </summary>
public class MapTests
{
	public MapTests()
	{
		Scene.Clear();
	}

	/// <summary>
	/// Looks up the map marker for a world and level.
	/// </summary>
	private static MapLevel Marker(int worldId, int levelId)
	{
		return MapScene.Root.GetLevel(worldId, levelId);
	}

	/// <summary>
	/// Tells whether the named child under the marker's Target is active.
	/// </summary>
	private static bool Shows(MapLevel level, string part)
	{
		return level.transform.Find("Target").Find(part).gameObject.activeSelf;
	}

	[Fact]
	public void MarkersIconCameraAmbienceAndTaps()
	{
		// Level 1-1 has two stars and 1-2 is unlocked, so the markers cover three states: done,
		// current and locked.
		Prefs.SetLevelStars(1, 1, 2);
		Prefs.SetLevelUnlocked(1, 2, true);
		DataStorage.Worlds.LoadPrefsData();
		Scene.OpenMap();

		MapLevel first = Marker(1, 1), current = Marker(1, 2), locked = Marker(1, 3);
		Assert.True(Shows(first, "Stars2") && !Shows(first, "Unlocked") && !Shows(first, "Glow"));
		Assert.Equal("1", first.transform.Find("Target").Find("Number").GetComponent<TextMesh>().text);
		Assert.True(Shows(current, "Unlocked") && Shows(current, "Glow") && !Shows(current, "Locked"));
		Assert.True(Shows(locked, "Locked") && !Shows(locked, "Number") && !Shows(locked, "Unlocked"));
		Assert.True(MapScene.PlayerIcon.gameObject.activeSelf);
		// The icon's current level is the marker of the last unlocked level, and it stands at that
		// marker's position.
		Assert.Same(current, MapScene.PlayerIcon.CurrentLevel);
		Assert.True(current.Equals(current) && !current.Equals(first) && !current.Equals(null));
		Assert.Equal(current.transform.position, MapScene.PlayerIcon.transform.position);
		Assert.Equal("MapAmbienceWorld1", MapScene.Ambience.clip.name);

		Transform camera = MapScene.Camera.transform;
		// Dragging the pointer down the screen, from 600 to 420 pixels, moves the camera up to
		// 7.5.
		Input.SetPointer(true, new Vector3(640F, 600F));
		EngineLoop.Run(1, 0.02F);
		Input.SetPointer(true, new Vector3(640F, 420F));
		EngineLoop.Run(1, 0.02F);
		Assert.Equal(7.5F, camera.position.y, 3);
		// A drag far past the map leaves the camera at its limit of 15, where world 2 is in view
		// and its ambience plays.
		Input.SetPointer(true, new Vector3(640F, -2000F));
		EngineLoop.Run(1, 0.02F);
		Input.SetPointer(false, Input.mousePosition);
		EngineLoop.Run(1, 0.02F);
		Assert.Equal(15F, camera.position.y, 3);
		Assert.Equal("MapAmbienceWorld2", MapScene.Ambience.clip.name);

		// Disabling the camera stops the ambience, and enabling it again restarts it.
		MapScene.Camera.GetComponent<Camera>().enabled = false;
		EngineLoop.Run(1, 0.02F);
		Assert.False(MapScene.Ambience.isPlaying);
		MapScene.Camera.GetComponent<Camera>().enabled = true;
		EngineLoop.Run(1, 0.02F);
		Assert.True(MapScene.Ambience.isPlaying);

		MapLevel marker = Marker(2, 2);
		int clicks = 0;
		marker.onClick += element => clicks++;
		MainScene.Sfx.Played.Clear();
		// Pressing shrinks the marker's Target to 0.9. Releasing restores 1, plays the UIButton
		// sound once and fires one click.
		Input.SetPointer(true, Scene.OnScreen(marker.transform.position));
		EngineLoop.Run(1, 0.02F);
		Assert.Equal(0.9F, marker.transform.Find("Target").localScale.x, 3);
		Input.SetPointer(false, Input.mousePosition);
		EngineLoop.Run(1, 0.02F);
		Assert.Equal(1F, marker.transform.Find("Target").localScale.x, 3);
		Assert.Equal(new[] { "UIButton" }, MainScene.Sfx.Played);
		Assert.Equal(1, clicks);

		// The first tap is ignored because the marker is not interactable, the second because
		// camera input is off, so clicks stays at 1.
		marker.interactable = false;
		Scene.Tap(marker.transform.position);
		MapScene.Camera.SetInputEnabled(false);
		marker.interactable = true;
		Scene.Tap(marker.transform.position);
		Assert.Equal(1, clicks);
	}

	[Fact]
	public void BoatSailsToANewlyUnlockedWorld()
	{
		// With world 1 only, the boat rests idle at (6, 7).
		Scene.OpenMap();
		Assert.False(MapScene.Boat.IsPlaying);
		Assert.Equal(new Vector3(6F, 7F, 0F), MapScene.Boat.transform.position);

		Prefs.SetWorldUnlocked(2, true);
		Prefs.SetLevelUnlocked(2, 1, true);
		DataStorage.Worlds.LoadPrefsData();
		MainScene.Sfx.Played.Clear();
		// After world 2 is unlocked and the main scene reloaded, the boat waits for tap to start
		// before it sails.
		SceneChanger.Instance.ChangeTo(EScene.Main);
		EngineLoop.Run(60, 0.05F);
		MapBoat boat = MapScene.Boat;
		Assert.False(boat.IsPlaying);
		Scene.TapToStart();
		Assert.True(boat.IsPlaying);
		Assert.True(boat.transform.Find("Sail").gameObject.activeSelf);
		Assert.False(boat.transform.Find("Idle").gameObject.activeSelf);
		Assert.Contains("MapBoatSailing", MainScene.Sfx.Played);

		// Normalized time grows while sailing and stops at 1, with the boat idle at (5, 13).
		float time = boat.NormalizedTime;
		EngineLoop.Run(10, 0.05F);
		Assert.True(boat.NormalizedTime > time && boat.IsPlaying);
		Assert.True(EngineLoop.RunUntil(() => !boat.IsPlaying, 0.05F, 200));
		Assert.Equal(1F, boat.NormalizedTime);
		Assert.True(boat.transform.Find("Idle").gameObject.activeSelf);
		Assert.Equal(5F, boat.transform.position.x, 3);
		Assert.Equal(13F, boat.transform.position.y, 3);

		// Reloading does not sail again, and the boat stays at the new world's height of 13.
		SceneChanger.Instance.ChangeTo(EScene.Main);
		EngineLoop.Run(2, 0.02F);
		Assert.False(MapScene.Boat.IsPlaying);
		Assert.Equal(13F, MapScene.Boat.transform.position.y, 3);
	}
}
