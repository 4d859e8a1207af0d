using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace Renveto.ZPVIP.Picture
{
    public static class ImageUtils
    {
        /// <summary>
        /// Base64 图片数据转 BitmapImage，数据无效时返回 null
        /// </summary>
        public static BitmapImage ToBitmapImage(string base64)
        {
            try
            {
                return ToBitmapImage(Convert.FromBase64String(base64));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// 图片数据转 BitmapImage（已 Freeze，可跨线程），无法解码时返回 null
        /// </summary>
        public static BitmapImage ToBitmapImage(byte[] data)
        {
            try
            {
                var bitmap = new BitmapImage();
                using (var stream = new MemoryStream(data))
                {
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = stream;
                    bitmap.EndInit();
                }
                bitmap.Freeze();
                return bitmap;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
