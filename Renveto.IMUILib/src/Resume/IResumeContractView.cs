using Renveto.IMUILib.Resume.Resume;
using Renveto.IMUILib.Resume.Resume.Remote;

namespace Renveto.IMUILib.Resume
{
    /// <summary>
    /// The view side of resume loading; each request ends in either a completed or an error call.
    /// </summary>
    interface IResumeContractView
    {

        /**
         * 获取简历信息完成
         * @param ResumeBean
         */
        void OnResumeCompleted(ResumeBean resumeBean);

        /**
         * 获取简历信息失败
         * @param error
         * @param errorMessage
         */
        void OnResumeError(int error, string errorMessage);

        /**
         * 获取号码成功
         * @param numberBean
         */
        void OnNumberCompleted(NumberBean numberBean);

        /**
          * 获取号码码失败
          * @param error
          * @param errorMessage
          */
        void OnNumberError(int error, string errorMessage);

    }
}
