/// <summary>
/// How UIContainer.DoLayout places a child vertically; Center leaves its position unchanged.
/// </summary>
public enum VerticalAnchor
{
	Center,
	Top,
	Bottom,
	TopAndBottom,
}
