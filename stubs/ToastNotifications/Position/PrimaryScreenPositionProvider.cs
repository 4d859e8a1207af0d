// Stand-in for ToastNotifications.Position: places the toast window at a corner of the primary screen's work area,
// kept offsetX/offsetY away from its edges.
using System.Windows;

namespace ToastNotifications.Position
{
    public enum Corner
    {
        BottomRight
    }

    public class PrimaryScreenPositionProvider
    {
        private readonly double _offsetX;
        private readonly double _offsetY;

        public PrimaryScreenPositionProvider(Corner corner, double offsetX, double offsetY)
        {
            _offsetX = offsetX;
            _offsetY = offsetY;
        }

        internal Point GetPosition(double actualWidth, double actualHeight)
        {
            var workArea = SystemParameters.WorkArea;
            return new Point(workArea.Right - _offsetX - actualWidth, workArea.Bottom - _offsetY - actualHeight);
        }
    }
}
