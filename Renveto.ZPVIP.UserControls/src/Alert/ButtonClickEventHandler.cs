/*
 * Delegate signature for button clicks, passing the sender and an integer index.
 */
namespace Renveto.ZPVIP.UserControls.Alert
{
    public delegate void ButtonClickEventHandler(object sender, int index);
}
