/*
 * Map marker for a world and level that shows a sprite, which can be swapped at runtime and shrunk
 * away through a scale-down modifier. Awake records the authored sprite and its scale as the
 * default and subscribes to the modifier's completion. Update ticks the modifier, and when it
 * finishes the object deactivates and OnHideCompleted is raised. Replacement sprites are destroyed
 * when swapped out or when the icon is destroyed, but the default sprite is kept.
 */
using System;
using UnityEngine;

public class MapIcon : MapElement
{
	[SerializeField]
	[Header("Picture")]
	protected SpriteRenderer spriteRenderer;
	[SerializeField]
	protected SpriteRenderer frameSpriteRenderer;

	[Header("Animation")]
	[SerializeField]
	private MapScaleModifier scaleDownModifier;

	private MapLevel currentLevel;
	[SerializeField, HideInInspector]
	private int _worldId;
	[SerializeField, HideInInspector]
	private int _levelId;
	private Sprite defaultSprite;
	private float defaultSpriteScale = 1.0f;

	public Action<MapIcon> OnHideCompleted;

	public MapLevel CurrentLevel
	{
		get { return currentLevel; }
	}

	public bool IsVisible
	{
		get { return gameObject.activeSelf; }
	}

	public bool HasImage
	{
		get { return spriteRenderer.sprite != null && spriteRenderer.sprite.texture != null; }
	}

	public int WorldId
	{
		get { return _worldId; }
	}

	public int LevelId
	{
		get { return _levelId; }
	}

	protected virtual void Awake()
	{
		// Captured before any SetPicture call, so the default can be restored and is never
		// destroyed.
		defaultSprite = spriteRenderer.sprite;
        // Only the x scale is stored; SetDefaultPicture applies it uniformly to all three axes.
        defaultSpriteScale = spriteRenderer.transform.localScale.x;

        scaleDownModifier.onCompleted += OnScaleDownCompleted;
	}

	protected virtual void OnDestroy()
	{
		// Destroy sprite if it's not the default one
		if (spriteRenderer.sprite != defaultSprite)
		{
			Destroy(spriteRenderer.sprite);
			spriteRenderer.sprite = null;
		}
	}

	protected virtual void Update()
	{		
		scaleDownModifier.DoUpdate(Time.deltaTime);
	}

	/// <summary>
	/// Stopping the scale-down cancels a hide still in progress, so a re-shown icon does not
	/// deactivate itself.
	/// </summary>
	public virtual void Show(bool isImmediate)
	{
		// Set active
		gameObject.SetActive(true);

		// Stop scale modifier
		scaleDownModifier.Stop();
	}

	public virtual void Hide(bool isImmediate)
	{
		// A non-immediate hide leaves the object active until OnScaleDownCompleted deactivates it.
		if (isImmediate == true)
		{
			// Stop scale modifier
			scaleDownModifier.Stop();

			// Set active
			gameObject.SetActive(false);
		}
		else
		{
			// Begin scaling down
			scaleDownModifier.Go();
		}
	}

	public virtual void Hide(MapLevel ml, bool isImmediate)
	{
		if (isImmediate == true)
		{
			// Stop scale modifier
			scaleDownModifier.Stop();

			// Set active
			gameObject.SetActive(false);
		}
		else
		{
			// Begin scaling down
			scaleDownModifier.Go();
		}
	}

	public virtual bool IsAnimating()
	{
		return scaleDownModifier.IsAnimating;
	}

	public void Set(int worldId, int levelId)
	{
		_worldId = worldId;
		_levelId = levelId;
	}

	public virtual void SetPicture(Sprite sprite)
	{
		// Destroys the outgoing sprite only if it is a runtime replacement; reassigning the same
		// sprite, or replacing the default, keeps it alive.
		if (spriteRenderer.sprite != defaultSprite &&
		    spriteRenderer.sprite != sprite &&
		    spriteRenderer.sprite != null)
		{
			Destroy(spriteRenderer.sprite);
		}

		spriteRenderer.sprite = sprite;
	}

    public virtual void SetPicture(Sprite sprite, float scale)
    {
        if (spriteRenderer.sprite != defaultSprite &&
            spriteRenderer.sprite != sprite &&
            spriteRenderer.sprite != null)
        {
            Destroy(spriteRenderer.sprite);
        }

        spriteRenderer.sprite = sprite;
        spriteRenderer.transform.localScale = new Vector3(scale, scale, scale);
    }

	public virtual void SetDefaultPicture()
	{
        SetPicture(defaultSprite, defaultSpriteScale);
    }

	public virtual void SetPosition(MapLevel level)
	{
		// Casting to Vector2 drops the level's z, so the icon sits at z 0.
		transform.position = (Vector2)level.transform.position;
		currentLevel = level;
	}

	/// <summary>
	/// Runs when the scale-down finishes and completes a non-immediate hide.
	/// </summary>
	private void OnScaleDownCompleted(MapModifier modifier)
	{
		gameObject.SetActive(false);

		if (OnHideCompleted != null)
		{
			OnHideCompleted(this);
		}
	}
}
