namespace Renveto.ZPVIP.Picture.ZPImage
{
    /// <summary>
    /// 图片数据接口
    /// </summary>
    public interface IImageDataSource
    {
        /// <summary>
        /// 获取图片数据（如果本地存在则从本地加载，如果不存在则从远程获取）
        /// </summary>
        /// <param name="picUrl">图片URL</param>
        /// <param name="callback">回调</param>
        void GetImageSoureData(string picUrl, LoadImageDataCallback callback);

        /// <summary>
        /// 从远程下载图片
        /// </summary>
        /// <param name="picUrl">图片URL</param>
        /// <param name="callback">回调</param>
        void GetImageSoureDataFromRemote(string picUrl, LoadImageDataCallback callback);
    }
}
