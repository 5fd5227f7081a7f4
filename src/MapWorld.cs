/*
 * Map world area that sets up its islands, starts its particles, and advances its islands only
 * while the camera bounds overlap it, recording that as IsVisible.
 */
using UnityEngine;

public class MapWorld : MapCameraElement {

    [SerializeField]
    [Header("Identifier")]
    private int _worldId;

    [SerializeField]
    [Header("Boat")]
    private MapBoat _boat;

    [Header("Particles")]
    [SerializeField]
    private GameObject particlesParent;

    [SerializeField]
    [Header("Padding")]
    private RectOffset boundsPadding = new RectOffset();

    [SerializeField]
    [Header("Ocean")]
    private Color _oceanColor = Color.white;
    
    private MapIsland[] islands = new MapIsland[0];
    
    public int WorldId { get { return _worldId; } }
    public MapBoat Boat { get { return _boat; } }
    public Color OceanColor { get { return _oceanColor; } }

    public bool IsVisible { get; private set; }

    public override void Setup() {
        islands = GetComponentsInChildren<MapIsland>();

        for (int i = 0; i < islands.Length; i++) {
            islands[i].Setup();
        }

        // Particles play only for worlds up to one past the last unlocked world: with world 2 last
        // unlocked, worlds 0 to 3 play.
        Data.LevelInfo li = DataStorage.Worlds.GetLastUnlocked();
        if (li.WorldId + 1 < _worldId || particlesParent == null) {
            return;
        }

        ParticleSystem[] particleSystems = particlesParent.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particleSystems.Length; i++) {
            particleSystems[i].Play();
        }
    }

    public override void DoUpdate(Bounds bounds, float dt) {
        base.DoUpdate(bounds, dt);

        IsVisible = HasCollision(bounds);
        if (!IsVisible) {
            return;
        }

        for (int i = 0; i < islands.Length; i++) {
            islands[i].DoUpdate(bounds, dt);
        }
    }

    /// <summary>
    /// Share of the camera height covered by the world's vertical range. Bounds from y 0 to 10 with
    /// a world range of 4 to 20 clip to 4..10, giving (10 - 4) / 10 = 0.6.
    /// </summary>
    public float GetCameraPercentage(Bounds bounds) {
        if (!HasCollision(bounds)) {
            return 0f;
        }

        float height = bounds.size.y;
        float min = Mathf.Max(bounds.min.y, YMin);
        float max = Mathf.Min(bounds.max.y, YMax);

        min -= bounds.min.y;
        max -= bounds.min.y;

        return (max - min) / height;
    }
}
