// Stand-in for the namespace ToastNotifications.Messages, which the callers import but take nothing from.
namespace ToastNotifications.Messages
{
    internal static class Messages
    {
    }
}
