/*
 * Implementers expose their WindowButtonControl through one getter method.
 */
namespace Renveto.ZPVIP.UserControls
{
	public interface WindowButtonControlOwner
	{
		WindowButtonControl GetWindowButtonControl();
	}
}
