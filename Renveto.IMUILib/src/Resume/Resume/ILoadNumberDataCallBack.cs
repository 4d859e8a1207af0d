using Renveto.IMUILib.Resume.Resume.Remote;

namespace Renveto.IMUILib.Resume.Resume
{
    /**
    * 号码数据回调
    */
    public interface ILoadNumberDataCallback
    {

        /// <summary>
        /// Called when the number data for a resume has loaded.
        /// </summary>
        void OnNumberBeanLoaded(NumberBean numberBean);

        /**
         * 数据获取失败
         *
         * @param status       状态码
         * @param errorMessage 错误信息
         */
        void OnDataNotAvailable(int status, string errorMessage);
    }
}
