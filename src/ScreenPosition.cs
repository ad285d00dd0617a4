/// <summary>
/// Where ScreenPlacementExtension puts an object: a corner, an edge's middle or the centre.
/// </summary>
public enum ScreenPosition
{
	UpperLeft,
	UpperMiddle,
	UpperRight,
	Left,
	Middle,
	Right,
	LowerLeft,
	LowerMiddle,
	LowerRight
}
