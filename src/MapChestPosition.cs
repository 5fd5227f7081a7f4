/*
 * Spot for the daily chest, usable only while its world exists and is unlocked.
 */
using UnityEngine;

public class MapChestPosition : MonoBehaviour {

    [SerializeField] private int _world;

    public int World { get { return _world; } }

    public bool IsUsable() {
        Data.World w = DataStorage.Worlds.Get(_world);
        return w != null && w.IsUnlocked;
    }
}
