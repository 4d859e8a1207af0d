/*
 * Numbers the four window edges and four corners from 1 to 8, leaving 0 unnamed.
 */
namespace Renveto.ZPVIP.UserControls.Windows
{
	public enum ResizeDirection
	{
		Left = 1,
		Right = 2,
		Top = 3,
		TopLeft = 4,
		TopRight = 5,
		Bottom = 6,
		BottomLeft = 7,
		BottomRight = 8
	}
}
