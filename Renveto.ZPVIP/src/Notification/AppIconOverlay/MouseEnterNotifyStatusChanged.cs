/*
 * Delegate carrying a sender and an isEnter flag for mouse-enter status changes.
 */
namespace Renveto.ZPVIP.Notification.AppIconOverlay
{
    public delegate void MouseEnterNotifyStatusChangedHandel(object sender, bool isEnter);
}
