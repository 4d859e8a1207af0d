using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using Renveto.ZPVIP.Picture.ZPImage;

namespace Renveto.ZPVIP.Picture.picture
{
    /// <summary>
    /// 可缩放的图片视图
    /// </summary>
    public partial class ImageViews : LoadImageDataCallback
    {
        private const double ScaleStep = 1.2;

        public ImageViews()
        {
            InitializeComponent();
        }

        public void GetImage(List<string> urls, int index, ImageViews imageViews)
        {
            ZpImageLoad.Instance().LoadImageFromSource(urls[index], imageViews);
        }

        public void btnEnlarge_Click(object sender, RoutedEventArgs e)
        {
            Zoom(ScaleStep);
        }

        public void btnNarrow_Click(object sender, RoutedEventArgs e)
        {
            Zoom(1 / ScaleStep);
        }

        private void Zoom(double factor)
        {
            imageScale.ScaleX *= factor;
            imageScale.ScaleY *= factor;
        }

        public void OnImageDataLoaded(BitmapImage bitmapImage)
        {
            // A new picture starts at its fitted size.
            imageScale.ScaleX = 1;
            imageScale.ScaleY = 1;
            image.Source = bitmapImage;
            tipText.Visibility = Visibility.Collapsed;
        }

        public void OnImageDataLoading()
        {
            ShowTip("加载中...");
        }

        public void OnDataNotAvailable(int status, string errorMessage)
        {
            ShowTip("图片加载失败");
        }

        private void ShowTip(string tip)
        {
            image.Source = null;
            tipText.Text = tip;
            tipText.Visibility = Visibility.Visible;
        }
    }
}
