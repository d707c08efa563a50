/// <summary>
/// The two directions of a view's fade, In and Out.
/// </summary>
public enum IViewFadeDirection
{
	In,
	Out,
}
