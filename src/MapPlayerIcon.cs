using UnityEngine;

/// <summary>
/// Portrait of the player or a friend; the player sits at the level centre and friends are fanned
/// out by offsets.
/// </summary>
public class MapPlayerIcon : MapIcon
{
	[Header("Animation")]
	[SerializeField]
	private MapScaleModifier scaleUpModifier;
    [SerializeField]
    private MapTranslateModifier translateModifier;

	[Header("Picture")]
	[SerializeField]
	private float unitSize = 1.0f;


	[Header("User Offset")]
	[SerializeField]
	private Vector2 initialOffset = Vector3.zero;
	[SerializeField]
	private Vector2 offsetPerPlayer = Vector3.zero;

	public long Id { get; private set; }
	public bool IsPlayer { get; private set; }

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Update()
	{
		base.Update();

		scaleUpModifier.DoUpdate(Time.deltaTime);

		if (translateModifier != null) translateModifier.DoUpdate(Time.deltaTime);
	}

	public void Set(long id, int worldId, int levelId, bool isPlayer)
	{
		Set(worldId, levelId);

		Id = id;
		IsPlayer = isPlayer;
	}

	public override void Show(bool isImmediate)
	{
		// Show default stuff
		base.Show(isImmediate);
		
		// Play scale animation
		scaleUpModifier.Go();
	}

	public override void Hide(MapLevel ml, bool isImmediate)
	{
		// Hide default stuff
		base.Hide(ml, isImmediate);

		// Stop scale animation
		if (isImmediate == true)
		{
			// Reset scale
			scaleUpModifier.Reset();
		}
		else
		{
			// Stop animation
			scaleUpModifier.Stop();
		}

		// Remove self from level
		ml.RemoveFromLevel(this);
	}

	public override bool IsAnimating()
	{
		if (base.IsAnimating() == true) return true;
		if (scaleUpModifier.IsAnimating == true) return true;
		// A looping translate animation does not count as busy, or IsAnimating would never end.
		if (translateModifier != null && translateModifier.IsAnimating == true && !translateModifier.IsLoopable) return true;

		return false;
	}

	public void SetPicture(Texture2D texture)
	{
		if (texture != null)
		{
			Vector2 maskScale;
			Vector4 maskOffset;

			// Builds a square sprite and gives back the mask offset and scale so the round mask
			// lines up with the cropped picture.
			Sprite sprite = SpriteUtility.CreateSquare(texture, unitSize, out maskOffset, out maskScale);

			SetPicture(sprite, 1.0f);

			// Offset a texture given normalized values
			spriteRenderer.material.SetTextureOffset("_MaskTex", maskOffset);
			// Scale a texture given normalized values
			spriteRenderer.material.SetTextureScale("_MaskTex", maskScale);
		}
		else
		{
			SetDefaultPicture();
		}
	}

	public override void SetDefaultPicture()
	{
		// Apply default stuff FIRST
		base.SetDefaultPicture();
		// Offset a texture given normalized values
		spriteRenderer.material.SetTextureOffset("_MaskTex", Vector2.zero);
		// Scale a texture given normalized values
		spriteRenderer.material.SetTextureScale("_MaskTex", Vector2.one);
	}

	private void SetRenderers(int index)
	{
		// A higher index gives a lower order, so earlier icons draw on top. The player uses index
		// -1 plus 1, giving 8102, above every friend.
		int sortingOrder = 8100 - index;

		sortingOrder += IsPlayer ? 1 : 0;

		// The frame always sits one order below its picture.
		frameSpriteRenderer.sortingOrder = sortingOrder - 1;
		spriteRenderer.sortingOrder = sortingOrder;
	}

	public override void SetPosition(MapLevel level)
	{
		// Set position of identifier
		base.SetPosition(level);

		// Register self and get index
		int index = level.SetUserAtLevel(this);

		if (IsPlayer == true)
		{
			// Set position of this UI element to be at the center of the level
			transform.position = level.transform.position;

			// Set sorting of renderers based on index in UI
			SetRenderers(-1);
		}
		else
		{
			// Apply base level position
			Vector2 position = level.transform.position;

            // Apply player initial offset
		    if (level.HasPlayer)
		    {
                // With the player at the centre, friends start one initialOffset away; for example
                // index 2 gets initialOffset + 2 * offsetPerPlayer.
                position += initialOffset + (offsetPerPlayer * index);
            }
            else
            {
                position += (offsetPerPlayer * index);
            }

            // Set actual position
			transform.position = position;

			// Set sorting of renderers based on index in UI
			SetRenderers(index);
		}
	}

    public void MoveIcon(int index, bool reverse = false)
    {
        Vector2 from = transform.position;
        // Moves by initialOffset only, matching the gap made or freed by the player; index is not
        // used.
        Vector2 to = reverse ? from - initialOffset : from + initialOffset;

        // Without a translate modifier the icon moves at once.
        if (translateModifier == null)
        {
            transform.position = to;
            return;
        }

        translateModifier.Reset();
        translateModifier.SetFrom(from);
        translateModifier.SetTo(to);
        translateModifier.Go();
    }
}
