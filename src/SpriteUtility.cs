using UnityEngine;

/// <summary>
/// Builds sprites from pictures at run time.
/// </summary>
public static class SpriteUtility
{
	/// <summary>
	/// A sprite of the centred square of the texture, unitSize world units wide. The offset and the
	/// scale say where that square lies in the texture, as fractions of its width and height.
	/// </summary>
	public static Sprite CreateSquare(Texture2D texture, float unitSize, out Vector4 offset, out Vector2 scale)
	{
		float side = Mathf.Min(texture.width, texture.height);
		Rect rect = new Rect((texture.width - side) * 0.5F, (texture.height - side) * 0.5F, side, side);
		offset = new Vector4(rect.x / texture.width, rect.y / texture.height, 0F, 0F);
		scale = new Vector2(side / texture.width, side / texture.height);
		return Sprite.Create(texture, rect, new Vector2(0.5F, 0.5F), side / unitSize);
	}
}
