/// <summary>
/// Moves its object between two local positions, back and forth until it is reset.
/// </summary>
public class UIPingPongModifier : UITranslateModifier
{
	protected override void Finished()
	{
		Restart(!IsReverse);
	}
}
