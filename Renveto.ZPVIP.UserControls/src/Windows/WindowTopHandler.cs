/*
 * Keeps a window's WPF Topmost flag and its native z-order in step. The native handle is read once
 * in the constructor, and WindowInteropHelper gives IntPtr.Zero before the window's source exists,
 * so the object must be built after that point.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Renveto.ZPVIP.UserControls.Windows
{
    public class WindowTopHandler
    {
        public const uint SWP_NOMOVE = 0x0002;
        public const uint SWP_NOSIZE = 0x0001;
        public static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
        public static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
        readonly Window window;
        readonly IntPtr handle;

        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr
            hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);

        public WindowTopHandler(Window window)
        {
            this.window = window;
            this.handle = new WindowInteropHelper(window).Handle;
        }

        public void SetTopmost(bool top)
        {
            window.Topmost = top;
            // With SWP_NOMOVE and SWP_NOSIZE set, the zero position and size arguments are
            // ignored, so only the z-order changes.
            SetWindowPos(handle, top ? HWND_TOPMOST : HWND_NOTOPMOST, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE);
        }

        public void SwitchTopmost()
        {
            // The toggle reads the WPF Topmost flag, which SetTopmost always updates before the
            // native call.
            SetTopmost(!window.Topmost);
        }
    }
}
