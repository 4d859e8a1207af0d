/*
 * The constructor hooks Loaded, and the host window must also call OnInitialized so that size and
 * source events keep the clip rectangle sized. On Loaded the handler looks up the template parts,
 * wires every Rectangle in the resize grid, and applies the rounded clip. A mouse press on an edge
 * rectangle sends a system size command to the native window, so Windows itself runs the drag.
 * Cursor handling depends on event order: the window's tunneling PreviewMouseMove resets the
 * cursor to the arrow, then the rectangle's bubbling MouseMove sets the resize cursor, so only the
 * edges show resize cursors.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Renveto.ZPVIP.UserControls.Windows
{
    /// <summary>
    /// Gives a borderless window edge resizing and rounded corners. Rectangles in the "ResizeGrid"
    /// template part start a native resize chosen by their Name, and "ContentPresenterGrid" is
    /// clipped to a rounded rectangle of radius WINDOW_RADIUS.
    /// </summary>
    public class WindowResizeHandler
    {
        /// <summary>
        /// Corner radius in device-independent units, used for both the X and Y radius of the clip.
        /// </summary>
        public const int WINDOW_RADIUS = 6;
        readonly Window _window;
        Grid contentPresenterGrid;
        HwndSource _hwndSource;
        /// <summary>
        /// The same geometry instance stays assigned as the Clip, and the size handlers only
        /// replace its Rect.
        /// </summary>
        readonly RectangleGeometry rectangleGeometry = new RectangleGeometry();

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        public WindowResizeHandler(Window window)
        {
            _window = window;
            // Before the window is shown, FromVisual returns null, so OnLoaded tries again once
            // the window is connected.
            _hwndSource = (HwndSource)PresentationSource.FromVisual(window);

            window.Loaded += OnLoaded;
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            InitResizeGrid();
            _window.PreviewMouseMove += OnPreviewMouseMove;
            // ResizeWindow reads _hwndSource.Handle, so the source must be known before any edge
            // is pressed.
            if (_hwndSource == null)
            {
                _hwndSource = (HwndSource)PresentationSource.FromVisual(_window);
            }
        }

        /// <summary>
        /// The handlers are attached here rather than in the constructor, so without this call the
        /// clip keeps its Loaded size; calling it twice attaches the handlers twice.
        /// </summary>
        public void OnInitialized(EventArgs e)
        {
            _window.SizeChanged += OnSizeChanged;
            _window.SourceInitialized += OnSourceInitialized;
        }

        private void InitResizeGrid()
        {
            // FindResource throws if no resource has this key, so the null check only catches a
            // resource of another type.
            var template = _window.FindResource("MetroWindowControlTemplate") as ControlTemplate;
            if (template != null)
            {
                // The names are resolved in the template instance applied to this window, so they
                // must match the names in the window's template.
                var grid = template.FindName("ResizeGrid", _window) as Grid;
                contentPresenterGrid = template.FindName("ContentPresenterGrid", _window) as Grid;
                if (grid != null)
                {
                    // Only direct Rectangle children are wired, and each rectangle's Name later
                    // picks the resize direction.
                    foreach (var child in grid.Children)
                    {
                        var rectangle = child as Rectangle;
                        if (rectangle != null)
                        {
                            rectangle.PreviewMouseDown += ResizeRectangle_PreviewMouseDown;
                            rectangle.MouseMove += ResizeRectangle_MouseMove;
                        }
                    }
                }

                if (contentPresenterGrid != null)
                {
                    rectangleGeometry.RadiusX = WINDOW_RADIUS;
                    rectangleGeometry.RadiusY = WINDOW_RADIUS;
                    // After Loaded the grid has been laid out, so a 400x300 grid gives
                    // Rect(0,0,400,300) with 6-unit rounded corners.
                    Rect rect = new Rect(0, 0, contentPresenterGrid.ActualWidth, contentPresenterGrid.ActualHeight);
                    rectangleGeometry.Rect = rect;
                    contentPresenterGrid.Clip = rectangleGeometry;
                }
            }
        }

        /// <summary>
        /// The clip follows the grid's actual size, not the window's, so borders around the grid
        /// stay outside the clip.
        /// </summary>
        void OnSizeChanged(object sender, EventArgs e)
        {
            if (contentPresenterGrid != null)
            {
                Rect rect = new Rect(0, 0, contentPresenterGrid.ActualWidth, contentPresenterGrid.ActualHeight);
                rectangleGeometry.Rect = rect;
            }
        }

        /// <summary>
        /// Repeats the resize step once the native window exists, in case layout sizes changed
        /// before Loaded.
        /// </summary>
        void OnSourceInitialized(object sender, EventArgs e)
        {
            if (contentPresenterGrid != null)
            {
                Rect rect = new Rect(0, 0, contentPresenterGrid.ActualWidth, contentPresenterGrid.ActualHeight);
                rectangleGeometry.Rect = rect;
            }
        }

        void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            // This tunneling handler runs before the rectangle's bubbling MouseMove, which then
            // overrides the arrow over an edge.
            _window.Cursor = Cursors.Arrow;
        }

        private void ResizeRectangle_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var rectangle = sender as Rectangle;
            if (rectangle != null)
            {
                // A rectangle whose Name is not one of the eight below changes neither the cursor
                // nor the size.
                switch (rectangle.Name)
                {
                    case "Top":
                        _window.Cursor = Cursors.SizeNS;
                        ResizeWindow(ResizeDirection.Top);
                        break;
                    case "Bottom":
                        _window.Cursor = Cursors.SizeNS;
                        ResizeWindow(ResizeDirection.Bottom);
                        break;

                    case "Left":
                        _window.Cursor = Cursors.SizeWE;
                        ResizeWindow(ResizeDirection.Left);
                        break;
                    case "Right":
                        _window.Cursor = Cursors.SizeWE;
                        ResizeWindow(ResizeDirection.Right);
                        break;

                    // Diagonal cursors pair opposite corners: TopLeft and BottomRight use NWSE,
                    // while TopRight and BottomLeft use NESW.
                    case "TopLeft":
                        _window.Cursor = Cursors.SizeNWSE;
                        ResizeWindow(ResizeDirection.TopLeft);
                        break;

                    case "TopRight":
                        _window.Cursor = Cursors.SizeNESW;
                        ResizeWindow(ResizeDirection.TopRight);
                        break;

                    case "BottomLeft":
                        _window.Cursor = Cursors.SizeNESW;
                        ResizeWindow(ResizeDirection.BottomLeft);
                        break;

                    case "BottomRight":
                        _window.Cursor = Cursors.SizeNWSE;
                        ResizeWindow(ResizeDirection.BottomRight);
                        break;

                }
            }
        }

        /// <summary>
        /// Mirrors the cursor mapping of the mouse-down handler without starting a resize, so
        /// hovering alone shows the resize cursor.
        /// </summary>
        private void ResizeRectangle_MouseMove(object sender, MouseEventArgs e)
        {
            var rectangle = sender as Rectangle;
            if (rectangle != null)
            {
                switch (rectangle.Name)
                {
                    case "Top":
                        _window.Cursor = Cursors.SizeNS;
                        break;
                    case "Bottom":
                        _window.Cursor = Cursors.SizeNS;
                        break;

                    case "Left":
                        _window.Cursor = Cursors.SizeWE;
                        break;
                    case "Right":
                        _window.Cursor = Cursors.SizeWE;
                        break;

                    case "TopLeft":
                        _window.Cursor = Cursors.SizeNWSE;
                        break;

                    case "TopRight":
                        _window.Cursor = Cursors.SizeNESW;
                        break;

                    case "BottomLeft":
                        _window.Cursor = Cursors.SizeNESW;
                        break;

                    case "BottomRight":
                        _window.Cursor = Cursors.SizeNWSE;
                        break;
                }
            }
        }

        /// <summary>
        /// 调整窗口完成重置
        /// </summary>
        /// <param name="direction"></param>
        private void ResizeWindow(ResizeDirection direction)
        {
            if (IsResizeEnable() == true && _window.WindowState != WindowState.Maximized)
            {
                // 0x112 is WM_SYSCOMMAND and 61440 is 0xF000 (SC_SIZE). The ResizeDirection value
                // is added to it, so its numbers must match the edge codes Windows expects.
                // Nothing happens when the window is maximized, NoResize or CanMinimize.
                SendMessage(_hwndSource.Handle, 0x112, (IntPtr)(61440 + (int)direction), IntPtr.Zero);
            }

        }

        public bool IsResizeEnable()
        {
            // A null window counts as not resizable; CanMinimize, like NoResize, allows no resize.
            return _window == null ? false : _window.ResizeMode != ResizeMode.NoResize && _window.ResizeMode != ResizeMode.CanMinimize;
        }
    }
}
