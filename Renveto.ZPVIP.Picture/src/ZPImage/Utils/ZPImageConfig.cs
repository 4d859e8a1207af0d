using System.IO;
using System.Linq;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.Picture.ZPImage.Utils
{
    /// <summary>
    /// 图片加载配置：本地缓存目录、缓存目录大小上限（字节）、内存缓存张数
    /// </summary>
    public static class ZPImageConfig
    {
        public static readonly string DefaultImgPath = FolderHelper.AppDataLocal + "/Renveto/ZENLELIA/Image/";
        public const long DefaultLimitSize = 200 * 1024 * 1024;
        public const int DefaultCacheSize = 100;

        public static string ImgPath { get; private set; } = DefaultImgPath;
        public static long LimitSize { get; private set; } = DefaultLimitSize;
        public static int CacheSize { get; private set; } = DefaultCacheSize;

        /// <summary>
        /// Creates the folder; when its files pass limit bytes, the oldest written go first.
        /// </summary>
        public static void Init(string path, long limit, int cache)
        {
            ImgPath = path;
            LimitSize = limit;
            CacheSize = cache;
            Directory.CreateDirectory(path);
            var files = new DirectoryInfo(path).GetFiles().OrderBy(f => f.LastWriteTimeUtc).ToList();
            long total = files.Sum(f => f.Length);
            foreach (var file in files)
            {
                if (total <= limit)
                {
                    break;
                }
                total -= file.Length;
                file.Delete();
            }
        }
    }
}
