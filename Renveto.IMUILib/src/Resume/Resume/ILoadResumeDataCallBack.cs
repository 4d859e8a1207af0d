namespace Renveto.IMUILib.Resume.Resume
{
    /**
    * 简历数据回调
    */
    public interface ILoadResumeDataCallback
    {
        /// <summary>
        /// Called when the resume has loaded.
        /// </summary>
        void OnResumeBeanLoaded(ResumeBean resumeBean);

        /**
         * 数据获取失败
         *
         * @param status       状态码
         * @param errorMessage 错误信息
         */
        void OnDataNotAvailable(int status, string errorMessage);
    }
}
