/// <summary>
/// Four choices for box collider sizing: none, equal, corner fill, or both.
/// </summary>
public enum BoxColliderExtension
{
	None,
	Equally,
	FillCorner,
	EquallyAndFillCorner,
}
