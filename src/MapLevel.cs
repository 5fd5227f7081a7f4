/*
 * Interactive map node for one level of one world that shows its locked, unlocked or starred look
 * and glow from saved progress, and tracks the player icons placed on it. Setup reads the saved
 * level and calls SetState. Update ticks the show, hide and glow modifiers, also in the editor
 * because of ExecuteInEditMode. Pressing the node scales it and clicking plays a sound.
 * SetUserAtLevel and RemoveFromLevel keep a list of friend icons and shift them when the player's
 * icon arrives or leaves. Equality and ordering use world id, then level id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class MapLevel : InteractiveMapElement, IEquatable<MapLevel>, IComparable<MapLevel>
{
    [SerializeField]
    [Header("Identifier")]
    private int _worldId;
    [SerializeField]
    private int _levelId;

	[Header("Sprites")]
	[SerializeField]
	private GameObject inactive;
	[SerializeField]
	private GameObject active;
	[SerializeField]
	private GameObject glow;
	
	[Header("Text")]
	[SerializeField]
	private TextMesh text;
	[SerializeField]
	private TextMesh shadow;
	[SerializeField]
	private EAudioClip unlockSound;

	[Header("Animation")]
	[SerializeField]
	private MapModifier modifier;
	[SerializeField]
	private MapModifier inverseModifier;
	[SerializeField]
	private MapModifier glowModifier;

	[Header("Scale")]
	[SerializeField]
	private Transform target;

    /// <summary>
    /// Holds only non-player icons; the player is tracked by _hasPlayer instead.
    /// </summary>
    private List<MapPlayerIcon> icons = new List<MapPlayerIcon>();
    private bool _hasPlayer;

    [SerializeField]
    private GameObject[] stars = new GameObject[0];

    [Header("Audio")]
	[SerializeField]
	private EAudioClip buttonPressSound = EAudioClip.UIButton;

    [SerializeField]
    private float pressedScale = 0.9f; 
    
    public int WorldId
    {
        get { return _worldId; }
    }

    public int LevelId
    {
        get { return _levelId; }
    }

    public bool HasPlayer
    {
        get { return _hasPlayer; }
    }

    public int IconCount
    {
        get { return icons.Count; }
    }

	public bool IsAnimating
	{
		get { return modifier.IsAnimating || inverseModifier.IsAnimating;}
	}

	public override void Setup()
    {
        base.Setup();

		Data.World world = DataStorage.Worlds.Get(WorldId);

		if (world != null)
		{
            // Show previously cleared state
            Data.LevelInfo level = world.Get(LevelId);

            if (level != null)
            {
                // The glow marks the level that equals the last unlocked one.
                SetState(level.Stars, level.IsUnlocked, level.Equals(DataStorage.Worlds.GetLastUnlocked()));
			}
        }
    }

	private void Update()
	{
		modifier.DoUpdate(Time.deltaTime);
		inverseModifier.DoUpdate(Time.deltaTime);

		// The glow modifier advances only while the glow is shown.
		if (glow.activeSelf)
		{
			glowModifier.DoUpdate(Time.deltaTime);
		}
	}

	public void SetState(int stars, bool unlocked, bool isCurrentLevel)
	{
        gameObject.SetActive(true);

	    // The plain active sprite shows only for an unlocked level with zero stars.
	    active.SetActive(unlocked && stars == 0);
	    inactive.SetActive(!unlocked);
	    glow.SetActive(isCurrentLevel);

	    text.gameObject.SetActive(unlocked);
	    shadow.gameObject.SetActive(unlocked);

        for (int i = 0; i < this.stars.Length; i++)
        {
            // Exactly one star object shows for an unlocked level; for example, stars 2 activates
            // only stars[1], and stars 0 shows none.
            this.stars[i].SetActive(unlocked && i + 1 == stars);
        }
	}

    public void Show()
    {
		gameObject.SetActive(true);

        // Resetting before Go restarts the appear animation from its initial state.
        modifier.Reset();
        modifier.Go();

		if (MonoSingleton<UIAudioController>.Instance != null && unlockSound != EAudioClip.None)
		{
			MonoSingleton<UIAudioController>.Instance.PlaySfx(unlockSound);
		}
    }

    public void Hide()
    {
		inverseModifier.Go();
	}
 
    public override void OnClick()
    {
        base.OnClick();

		if (MonoSingleton<UIAudioController>.Instance != null && buttonPressSound != EAudioClip.None)
		{
			MonoSingleton<UIAudioController>.Instance.PlaySfx(buttonPressSound);
		}
	}

    public override void OnPressed(bool isPressed)
    {
        base.OnPressed(isPressed);

        // Shrinks the target to pressedScale while held and restores 1 on release.
        float scale = isPressed ? pressedScale : 1.0f;

		target.localScale = new Vector3(scale, scale, scale);
    }

	public void SetColor(Color color)
	{
		// Only the active sprite is recoloured, so locked and starred looks keep their colours.
		if (active != null)
		{
			SpriteRenderer spriteRenderer = active.GetComponent<SpriteRenderer>();

			if (spriteRenderer != null)
			{
				spriteRenderer.color = color;
			}
		}
	}

	public void SetText(string text)
	{
		if (this.text != null)
		{
			this.text.text = text;
		}

		if (shadow != null)
		{
			shadow.text = text;
		}
	}

    public int SetUserAtLevel(MapPlayerIcon icon)
    {
        // A friend that is already registered keeps its existing slot and is not added twice.
        int index = icons.IndexOf(icon);

        if (index != -1)
        {
            return index;
        }

		// The player takes index 0 and is not listed; each friend calls MoveIcon, which shifts it
		// by initialOffset to make room.
		if (icon.IsPlayer)
		{
		    _hasPlayer = true;

		    for (int i = 0; i < icons.Count; i++)
		    {
		        MapPlayerIcon friendIcon = icons[i];

		        friendIcon.MoveIcon(i);
		    }

		    return 0;
		}

        // Register player icon with level
        icons.Add(icon);

		// A friend's index is its list position; for example, the third friend gets 2, which
		// MapPlayerIcon turns into a position offset and sort order.
		return icons.Count - 1;
	}

    public void RemoveFromLevel(MapPlayerIcon icon)
    {
		// When the player leaves, each friend reverses MoveIcon and moves back by initialOffset.
		if (icon.IsPlayer)
		{
		    _hasPlayer = false;

		    for (int i = 0; i < icons.Count; i++)
		    {
		        MapPlayerIcon friendIcon = icons[i];

		        friendIcon.MoveIcon(i, true);
		    }
		}

        // Unregister player icon with level
        if (icons.Contains(icon) == false) return;

		icons.Remove(icon);
    }

    public bool Equals(MapLevel other)
    {
        // Two distinct objects are equal when both their world id and level id match.
        return other != null && WorldId == other.WorldId && LevelId == other.LevelId;
    }

    public int CompareTo(MapLevel other)
    {
        // Orders by world id first, so for example (1,5) precedes (2,0).
        if (_worldId != other._worldId) return _worldId.CompareTo(other._worldId);
        return _levelId.CompareTo(other._levelId);
    }
}
