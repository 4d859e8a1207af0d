// Stand-in for the namespace WPFMediaKit.DirectShow.MediaPlayers, which the callers import but take nothing from.
namespace WPFMediaKit.DirectShow.MediaPlayers
{
    internal static class MediaPlayers
    {
    }
}
