/// <summary>
/// A screen's shape, width to height.
/// </summary>
public enum EAspectRatio
{
	Aspect4by3 = 0,
	Aspect16by9 = 1
}
