/*
 * Builds the map for the Main scene: a map camera with view limits, a map root with ambience, two
 * worlds stacked 10 units apart with an island each, a level marker for each entry of places, the
 * world-1 rewards, the boat and the player's icon. Objects are made inactive and only switched on
 * once their components and references are set, so their components do not wake half-built.
 * MapBoat's private nested Route and Clip types are built by reflection and passed in as arrays of
 * their own type. Build must run after MainScene.BuildAudio, because it ends by taking an
 * AudioSource from the UIAudioController.
 */
using UnityEngine;

/// <summary>
/// The Main scene's map: the map camera, two worlds with an island each, a marker for each shipped
/// level, the rewards on the map, the player's icon, and the boat that sails from world 1 to
/// world 2.
/// </summary>
public static class MapScene
{
	/// <summary>
	/// The markers' places: world id, level id, position.
	/// </summary>
	private static readonly (int world, int level, Vector2 position)[] places =
	{
		(1, 1, new Vector2(-4F, 2F)), (1, 2, new Vector2(0F, 5F)), (1, 3, new Vector2(4F, 8F)),
		(2, 1, new Vector2(-3F, 12F)), (2, 2, new Vector2(3F, 14F)), (2, 3, new Vector2(-3F, 16F)),
		(2, 4, new Vector2(3F, 18F)), (2, 5, new Vector2(0F, 19F))
	};

	/// <summary>
	/// Set once by Build and read by other builders; MainScene hands PlayerIcon to the map form.
	/// </summary>
	public static MapRoot Root { get; private set; }
	public static MapCamera Camera { get; private set; }
	public static MapPlayerIcon PlayerIcon { get; private set; }
	public static MapBoat Boat { get; private set; }
	/// <summary>
	/// Index 1 of the controller's AudioSources; BuildAudio adds the sfx, ambience and music
	/// sources in that order, so this is the one it passed as _ambienceSource.
	/// </summary>
	public static AudioSource Ambience { get; private set; }

	public static void Build()
	{
		// With no parent, Child leaves the camera inactive until its restrictions are set; it is
		// switched on at the end of Build.
		GameObject cameraObject = Child("MapCamera", null);
		cameraObject.transform.position = new Vector3(0F, 5F, -10F);
		Camera = cameraObject.AddComponent<MapCamera>();
		// The 20-by-20 area centred on y 10 spans both worlds: world 1 from y 0 to 10 and world 2,
		// raised by 10, from y 10 to 20.
		MapRestrictions restrictions = new MapRestrictions();
		Loader.Set(restrictions, "size", new Vector2(20F, 20F));
		Loader.Set(restrictions, "center", new Vector2(0F, 10F));
		Loader.Set(restrictions, "viewableSize", new Vector2(20F, 20F));
		Loader.Set(restrictions, "viewableCenter", new Vector2(0F, 10F));
		Loader.Set(Camera, "_restrictions", restrictions);

		GameObject map = Child("Map", null);
		Root = map.AddComponent<MapRoot>();
		Loader.Set(Root, "_mapCamera", Camera);
		// None comes first, so the world-1 and world-2 clips sit at indices 1 and 2, the same
		// numbers as the world ids.
		Loader.Set(map.AddComponent<MapAmbience>(), "clips", new[] { EAudioClip.None, EAudioClip.MapAmbienceWorld1, EAudioClip.MapAmbienceWorld2 });
		// World 2's origin is 10 units above world 1's, which matches the 10-unit height of each
		// world's bounds, so the two do not overlap.
		MapWorld world1 = World(map, 1, 0F);
		MapWorld world2 = World(map, 2, 10F);
		foreach ((int world, int level, Vector2 position) in places)
			Level((world == 1 ? world1 : world2).transform.GetChild(0).gameObject, world, level, position);
		// The rewards are placed on world 1's island only.
		RewardsScene.BuildMap(world1.transform.GetChild(0).gameObject);
		Boat = BuildBoat(map);
		// World 2 holds the boat whose route runs from world 1 to world 2.
		Loader.Set(world2, "_boat", Boat);
		// The icon stays inactive here; nothing in Build switches it on.
		PlayerIcon = Icon(map);

		// The children that Child activated stay inactive in the hierarchy until this root is
		// switched on.
		cameraObject.SetActive(true);
		map.SetActive(true);
		// FindObjectOfType returns null when there is no UIAudioController, and this line would
		// then throw.
		Ambience = Object.FindObjectOfType<UIAudioController>().GetComponents<AudioSource>()[1];
	}

	/// <summary>
	/// A plain object, inactive until its parts are set.
	/// </summary>
	private static GameObject Child(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		// With a parent the object is attached without keeping its world position, then activated
		// at once, since the parent it is built under is still inactive.
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
			go.SetActive(true);
		}
		return go;
	}

	private static MapWorld World(GameObject map, int worldId, float y)
	{
		GameObject go = Child("World" + worldId, map);
		go.transform.localPosition = new Vector3(0F, y, 0F);
		MapWorld world = go.AddComponent<MapWorld>();
		Loader.Set(world, "_worldId", worldId);
		// World bounds of 20 by 10 centred 5 above the origin; the island gets the same height but
		// is only 12 wide.
		Loader.Set(world, "_bounds", new Bounds(new Vector3(0F, 5F, 0F), new Vector3(20F, 10F, 0F)));
		MapIsland island = Child("Island", go).AddComponent<MapIsland>();
		Loader.Set(island, "_bounds", new Bounds(new Vector3(0F, 5F, 0F), new Vector3(12F, 10F, 0F)));
		return world;
	}

	private static T Tween<T>(GameObject go, Vector3 from, Vector3 to, float duration, bool loop = false) where T : MapModifier
	{
		T modifier = go.AddComponent<T>();
		Loader.Set(modifier, "_duration", duration);
		Loader.Set(modifier, "_isLoopable", loop);
		// Only a scale modifier gets from and to; other modifiers such as the icon's
		// MapTranslateModifier get just duration and looping, so their from and to arguments are
		// ignored.
		if (modifier is MapScaleModifier)
		{
			Loader.Set(modifier, "_from", from);
			Loader.Set(modifier, "_to", to);
		}
		return modifier;
	}

	/// <summary>
	/// A level marker: locked, unlocked and glow sprites, the number and its shadow, three star
	/// objects, and the target that shrinks while it is pressed.
	/// </summary>
	private static void Level(GameObject island, int worldId, int levelId, Vector2 position)
	{
		GameObject go = new GameObject("Level" + worldId + "-" + levelId);
		go.SetActive(false);
		// Attached without keeping world position and then given a world position, so the places
		// table holds world coordinates: level 2-1 at (-3, 12) falls inside world 2's band of y 10
		// to 20.
		go.transform.SetParent(island.transform, false);
		go.transform.position = position;
		MapLevel level = go.AddComponent<MapLevel>();
		Loader.Set(level, "_worldId", worldId);
		Loader.Set(level, "_levelId", levelId);
		GameObject target = Child("Target", go);
		Loader.Set(level, "target", target.transform);
		Loader.Set(level, "inactive", Child("Locked", target));
		GameObject active = Child("Unlocked", target);
		active.AddComponent<SpriteRenderer>();
		Loader.Set(level, "active", active);
		GameObject glow = Child("Glow", target);
		Loader.Set(level, "glow", glow);
		// The glow pulses from scale 1 to 1.2 over 1 second and repeats.
		Loader.Set(level, "glowModifier", Tween<MapScaleModifier>(glow, Vector3.one, new Vector3(1.2F, 1.2F, 1F), 1F, true));
		// The target grows from 0 to 1 and the inverse modifier shrinks it from 1 to 0, each over
		// 0.3 seconds.
		Loader.Set(level, "modifier", Tween<MapScaleModifier>(target, Vector3.zero, Vector3.one, 0.3F));
		Loader.Set(level, "inverseModifier", Tween<MapScaleModifier>(target, Vector3.one, Vector3.zero, 0.3F));
		GameObject[] stars = new GameObject[3];
		for (int i = 0; i < stars.Length; i++) stars[i] = Child("Stars" + (i + 1), target);
		Loader.Set(level, "stars", stars);
		// Numbers run on from world 1 to world 2: world 1 shows levels 1 to 3, world 2 adds 3, so
		// level 2-5 shows 8.
		string number = (worldId == 1 ? levelId : 3 + levelId).ToString();
		Loader.Set(level, "text", Child("Number", target).AddComponent<TextMesh>());
		Loader.Set(level, "shadow", Child("Shadow", target).AddComponent<TextMesh>());
		// The number is set only once both text and shadow TextMeshes have been assigned.
		level.SetText(number);
		go.SetActive(true);
	}

	/// <summary>
	/// The boat with its route from world 1 to world 2, and its Idle and Sail clips, each showing
	/// its own sprite.
	/// </summary>
	private static MapBoat BuildBoat(GameObject map)
	{
		GameObject go = new GameObject("Boat");
		go.SetActive(false);
		go.transform.SetParent(map.transform, false);
		MapBoat boat = go.AddComponent<MapBoat>();
		Loader.Set(boat, "fromWorldId", 1);
		Loader.Set(boat, "toWorldId", 2);
		Loader.Set(boat, "speed", 2F);

		// GetNestedType with NonPublic finds the private Route type; if it is renamed this returns
		// null and creating the array throws.
		System.Type routeType = typeof(MapBoat).GetNestedType("Route", System.Reflection.BindingFlags.NonPublic);
		System.Array routes = System.Array.CreateInstance(routeType, 1);
		// Passing true lets Activator use a non-public parameterless constructor.
		object route = System.Activator.CreateInstance(routeType, true);
		Loader.Set(route, "_fromWorldId", 1);
		Loader.Set(route, "_toWorldId", 2);
		Loader.Set(route, "hierarchyChangeTime", 0.5F);
		// Three waypoints that climb from y 7 in world 1 past the world boundary at y 10 to y 13
		// in world 2.
		Loader.Set(route, "points", new[] { new Vector3(6F, 7F, 0F), new Vector3(7F, 10F, 0F), new Vector3(5F, 13F, 0F) });
		routes.SetValue(route, 0);
		Loader.Set(boat, "routes", routes);

		// Each clip enables its own sprite object and disables the other, so only one sprite shows
		// at a time; Idle stretches 10% vertically over 1 second and Sail 10% horizontally over
		// 0.5 seconds, both looping.
		GameObject idle = Child("Idle", go), sail = Child("Sail", go);
		idle.AddComponent<SpriteRenderer>();
		sail.AddComponent<SpriteRenderer>();
		System.Type clipType = typeof(MapBoat).GetNestedType("Clip", System.Reflection.BindingFlags.NonPublic);
		System.Array clips = System.Array.CreateInstance(clipType, 2);
		clips.SetValue(Clip(clipType, "Idle", idle, sail, Tween<MapScaleModifier>(idle, Vector3.one, new Vector3(1F, 1.1F, 1F), 1F, true)), 0);
		clips.SetValue(Clip(clipType, "Sail", sail, idle, Tween<MapScaleModifier>(sail, Vector3.one, new Vector3(1.1F, 1F, 1F), 0.5F, true)), 1);
		Loader.Set(boat, "clips", clips);
		go.SetActive(true);
		return boat;
	}

	private static object Clip(System.Type clipType, string name, GameObject shown, GameObject hidden, MapModifier modifier)
	{
		object clip = System.Activator.CreateInstance(clipType, true);
		Loader.Set(clip, "_name", name);
		Loader.Set(clip, "objectsEnable", new[] { shown });
		Loader.Set(clip, "objectsDisable", new[] { hidden });
		Loader.Set(clip, "modifiers", new[] { modifier });
		return clip;
	}

	/// <summary>
	/// The player's icon, hidden until the map places it: its picture and frame, and its scale and
	/// move animations.
	/// </summary>
	private static MapPlayerIcon Icon(GameObject map)
	{
		GameObject go = new GameObject("PlayerIcon");
		// The icon is left inactive; the map form receives it through MainScene and places it.
		go.SetActive(false);
		go.transform.SetParent(map.transform, false);
		MapPlayerIcon icon = go.AddComponent<MapPlayerIcon>();
		Loader.Set(icon, "spriteRenderer", Child("Picture", go).AddComponent<SpriteRenderer>());
		Loader.Set(icon, "frameSpriteRenderer", Child("Frame", go).AddComponent<SpriteRenderer>());
		Loader.Set(icon, "scaleDownModifier", Tween<MapScaleModifier>(go, Vector3.one, Vector3.zero, 0.3F));
		Loader.Set(icon, "scaleUpModifier", Tween<MapScaleModifier>(go, Vector3.zero, Vector3.one, 0.3F));
		// The zero vectors are not used, since Tween passes from and to only to scale modifiers.
		Loader.Set(icon, "translateModifier", Tween<MapTranslateModifier>(go, Vector3.zero, Vector3.zero, 0.3F));
		Loader.Set(icon, "initialOffset", new Vector2(0.8F, 0F));
		Loader.Set(icon, "offsetPerPlayer", new Vector2(0.6F, 0F));
		return icon;
	}
}
