using System.Windows.Media.Imaging;

namespace Renveto.ZPVIP.Picture.ZPImage
{
    /// <summary>
    /// 加载图片数据回调
    /// </summary>
	public interface LoadImageDataCallback
	{
        /// <summary>
        /// 图片加载完成时回调
        /// </summary>
        /// <param name="bitmapImage">图片数据BitmapImage</param>
		void OnImageDataLoaded(BitmapImage bitmapImage);

        /// <summary>
        /// 正被加载（未下载完成或者未加载到内存）
        /// </summary>
		void OnImageDataLoading();

        /// <summary>
        /// 加载失败时回调
        /// </summary>
        /// <param name="status">错误状态码</param>
        /// <param name="errorMessage">错误信息</param>
		void OnDataNotAvailable(int status, string errorMessage);
	}
}
