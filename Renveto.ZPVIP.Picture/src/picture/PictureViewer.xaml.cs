/*
 * Shows a window that pages through a list of image URLs, loading each one into the embedded
 * imageViews control. GetImage stores the list and starting index, and the previous and next
 * handlers then move that index within the list's bounds, calling ZpImageLoad to load the image at
 * the new position. The zoom buttons forward to imageViews, and the window buttons minimize,
 * close, or switch between maximized and normal. GetImage must run before paging, because both
 * paging handlers index into the stored list.
 */
using Renveto.ZPVIP.Picture.ZPImage;
using Renveto.ZPVIP.UserControls;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Renveto.ZPVIP.Picture.picture
{
    /// <summary>
    /// PictureViewer.xaml 的交互逻辑
    /// </summary>
    public partial class PictureViewer
    {
        #region 构造

        /// <summary>
        /// 负责初始化窗体风格
        /// </summary>
        public PictureViewer()
        {
            InitializeComponent();
            // An empty DrawingImage holds no drawing, so the window gets a blank icon.
            Icon = new DrawingImage();
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            btnSetImageBig.Click += btnSetImageBig_Click;
            btnSetImageSmall.Click += btnSetImageSmall_Click;
            btnSetImageNext.Click += btnSetImageNext_Click;
            btnSetImageLast.Click += btnSetImageLast_Click;
            btnSetImageClose.Click += btnSetImageClose_Click;
            btnSetImageMaximize.Click += btnSetImageMaximize_Click;
            btnSetImageMinimum.Click += btnSetImageMinimum_Click;
            btnSetImageMedium.Click += btnSetImageMedium_Click;
        }

        /// <summary>
        /// Does the same toggle as the maximize handler; the maximize and medium buttons swap
        /// visibility so that only the one for the next possible action is shown.
        /// </summary>
        void btnSetImageMedium_Click(object sender, RoutedEventArgs e)
        {
            if (WindowState == WindowState.Maximized)
            {
                WindowState = WindowState.Normal;
                btnSetImageMaximize.Visibility = Visibility.Visible;
                btnSetImageMedium.Visibility = Visibility.Collapsed;
            }
            else
            {
                WindowState = WindowState.Maximized;
                btnSetImageMaximize.Visibility = Visibility.Collapsed;
                btnSetImageMedium.Visibility = Visibility.Visible;
            }
        }

        private void btnSetImageMaximize_Click(object sender, RoutedEventArgs e)
        {
            if (WindowState == WindowState.Maximized)
            {
                WindowState = WindowState.Normal;
                btnSetImageMaximize.Visibility = Visibility.Visible;
                btnSetImageMedium.Visibility = Visibility.Collapsed;
            }
            else
            {
                WindowState = WindowState.Maximized;
                btnSetImageMaximize.Visibility = Visibility.Collapsed;
                btnSetImageMedium.Visibility = Visibility.Visible;
            }
        }

        private void btnSetImageMinimum_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void btnSetImageClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// DragMove moves the window while the left button is held, so the user can drag it from
        /// any point that raises this event.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Stays null until GetImage runs; mIndex is the position of the image now shown.
        /// </summary>
        private List<string> mUrls;
        private int mIndex;

        private void btnSetImageLast_Click(object sender, RoutedEventArgs e)
        {
            btnSetImageNext.Style = (Style)Resources["DefaultImageButtonStyleNext"];
            // Steps back first and checks afterwards, so an out-of-range step must be undone.
            mIndex--;
            if (mIndex >= 0)
            {
                ZpImageLoad.Instance().LoadImageFromSource(mUrls[mIndex],imageViews);
            }
            else
            {
                MessageToastManager.ShowMessage("已是第一张");
                // Undoes the step: at index 0 the index goes to -1, fails the check and returns to
                // 0, and the Last button takes the boundary style.
                mIndex++;
                btnSetImageLast.Style = (Style)Resources["ImageButtonStyleLast"];
            }
        }

        private void btnSetImageNext_Click(object sender, RoutedEventArgs e)
        {
            // Moving forward means the view can no longer be at the first image, so the Last
            // button gets its default style back.
            btnSetImageLast.Style = (Style)Resources["DefaultImageButtonStyleLast"];
            mIndex++;
            if (mIndex < mUrls.Count)
            {
                ZpImageLoad.Instance().LoadImageFromSource(mUrls[mIndex],imageViews);
            }
            else
            {
                MessageToastManager.ShowMessage("已是最后一张");
                // With 3 URLs at index 2, the index goes to 3, fails the check and returns to 2.
                mIndex--;
                btnSetImageNext.Style = (Style)Resources["ImageButtonStyleNext"];
            }
        }

        private void btnSetImageSmall_Click(object sender, RoutedEventArgs e)
        {
            imageViews.btnNarrow_Click(sender, e);
        }

        private void btnSetImageBig_Click(object sender, RoutedEventArgs e)
        {
            imageViews.btnEnlarge_Click(sender, e);
        }

        public void GetImage(List<string> urls, int index)
        {
            mUrls = urls;
            // The index is not range-checked here; paging keeps it in range only after this point.
            mIndex = index;
            imageViews.GetImage(mUrls, mIndex, imageViews);
        }
        #endregion
    }
}
