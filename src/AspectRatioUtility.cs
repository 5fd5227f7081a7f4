/// <summary>
/// Answers the width to height ratio of a screen shape.
/// </summary>
public static class AspectRatioUtility
{
	public static float GetAspectRatio(EAspectRatio aspectRatio)
	{
		return aspectRatio == EAspectRatio.Aspect16by9 ? 16F / 9F : 4F / 3F;
	}
}
