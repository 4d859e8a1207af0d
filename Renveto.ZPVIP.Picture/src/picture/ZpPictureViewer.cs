using System.Collections.Generic;

namespace Renveto.ZPVIP.Picture.picture
{
    /// <summary>
    /// 打开图片查看器
    /// </summary>
    public class ZpPictureViewer
    {
        private static readonly ZpPictureViewer instance = new ZpPictureViewer();

        public static ZpPictureViewer Instance()
        {
            return instance;
        }

        /// <summary>
        /// 打开查看器并显示 urls[index]，可前后翻页
        /// </summary>
        public void LoadPictureViewer(List<string> urls, int index)
        {
            var viewer = new PictureViewer();
            viewer.GetImage(urls, index);
            viewer.Show();
            viewer.Activate();
        }
    }
}
