/// <summary>
/// Serializable scaling choices: screen width, screen height, their min or max, or another widget's
/// ratio.
/// </summary>
[System.Serializable]
public enum ScaleMode
{
	ScreenWidth,
	ScreenHeight,
	MinOfWidthAndHeight,
	MaxOfWidthAndHeight,
	BasedOnOtherWidgetKeepingRatio
}
