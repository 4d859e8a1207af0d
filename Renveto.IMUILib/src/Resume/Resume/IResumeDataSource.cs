using System;

namespace Renveto.IMUILib.Resume.Resume
{
    /// <summary>
    /// Loads and removes resumes, reporting through callbacks.
    /// </summary>
    interface IResumeDataSource
    {
        /**
        * 获取简历数据
        *
        * @param resumeId     简历Id
        * @param callback     回调
        */
        void GetResumeData(string resumeId,String fontKey, ILoadResumeDataCallback callback);

        /**
         * 删除简历
         *
         * @param resumeId 简历Id
         */
        void DeleteResumeData(string resumeId);

        /**
           * 获取简历号码
           *
           * @param resumeId     简历Id
           * @param callback     回调
           */
        void GetResumeNumberData(string resumeId, ILoadNumberDataCallback callback);
    }
}
