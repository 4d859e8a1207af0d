using System;
using System.IO;
using System.Net.Http;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Renveto.ZPVIP.Picture.picture;
using Renveto.ZPVIP.Picture.ZPImage.Utils;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.Picture.ZPImage
{
    /// <summary>
    /// 图片加载：内存缓存，再本地文件（本地路径或缓存目录），再远程下载到缓存目录
    /// </summary>
    public class ZpImageLoad : IImageDataSource
    {
        private static readonly HttpClient Http = new HttpClient();
        private static ZpImageLoad instance;
        private readonly ZPLRUCache<BitmapImage> memoryCache = new ZPLRUCache<BitmapImage>(ZPImageConfig.CacheSize);

        public static ZpImageLoad Instance()
        {
            return instance ?? (instance = new ZpImageLoad());
        }

        public void LoadImageFromSource(string source, ImageViews imageViews)
        {
            GetImageSoureData(source, imageViews);
        }

        /// <summary>
        /// defaultImage is shown while loading and on failure.
        /// </summary>
        public void LoadImageFromSource(string source, Image image, BitmapImage defaultImage)
        {
            GetImageSoureData(source, new ImageCallback(image, defaultImage));
        }

        public void GetImageSoureData(string picUrl, LoadImageDataCallback callback)
        {
            var bitmap = memoryCache.Get(picUrl);
            if (bitmap == null)
            {
                var path = File.Exists(picUrl) ? picUrl : GetCachePath(picUrl);
                if (!File.Exists(path))
                {
                    GetImageSoureDataFromRemote(picUrl, callback);
                    return;
                }
                bitmap = ImageUtils.ToBitmapImage(File.ReadAllBytes(path));
                if (bitmap == null)
                {
                    callback.OnDataNotAvailable(-1, "图片解析失败");
                    return;
                }
                memoryCache.Set(picUrl, bitmap);
            }
            callback.OnImageDataLoaded(bitmap);
        }

        /// <summary>
        /// Awaits on the calling (UI) thread's context, so callbacks run there.
        /// </summary>
        public async void GetImageSoureDataFromRemote(string picUrl, LoadImageDataCallback callback)
        {
            callback.OnImageDataLoading();
            try
            {
                var data = await Http.GetByteArrayAsync(picUrl);
                Directory.CreateDirectory(ZPImageConfig.ImgPath);
                File.WriteAllBytes(GetCachePath(picUrl), data);
            }
            catch (Exception e)
            {
                callback.OnDataNotAvailable(-1, e.Message);
                return;
            }
            GetImageSoureData(picUrl, callback);
        }

        private static string GetCachePath(string picUrl)
        {
            return Path.Combine(ZPImageConfig.ImgPath, MD5Utils.GetMD5(picUrl));
        }

        private class ImageCallback : LoadImageDataCallback
        {
            private readonly Image image;
            private readonly BitmapImage defaultImage;

            public ImageCallback(Image image, BitmapImage defaultImage)
            {
                this.image = image;
                this.defaultImage = defaultImage;
            }

            public void OnImageDataLoaded(BitmapImage bitmapImage)
            {
                image.Source = bitmapImage;
            }

            public void OnImageDataLoading()
            {
                image.Source = defaultImage;
            }

            public void OnDataNotAvailable(int status, string errorMessage)
            {
                image.Source = defaultImage;
            }
        }
    }
}
