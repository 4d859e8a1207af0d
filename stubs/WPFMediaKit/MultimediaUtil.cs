// Stand-in for WPFMediaKit's MultimediaUtil: the names of the video input (camera) devices. This stand-in reaches no
// capture device, so it lists none.
using System;

namespace WPFMediaKit.DirectShow.Controls
{
    public static class MultimediaUtil
    {
        public static string[] VideoInputNames
        {
            get { return Array.Empty<string>(); }
        }
    }
}
