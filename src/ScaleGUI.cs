/// <summary>
/// The reference resolution the layouts were made for: 640 wide, 2:3.
/// </summary>
public static class ScaleGUI
{
	public const int HorizontalMaxResolution = 640;
	public const int VerticalMaxResolution = 960;
}
