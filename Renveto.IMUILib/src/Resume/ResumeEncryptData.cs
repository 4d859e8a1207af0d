/*
 * Passes resume requests from a view to a repository and sends the repository's answers back to
 * that same view. The constructor gets the repository from ResumeDataRepository.Instance, giving
 * it the local and remote data sources, and keeps the view. Each load call wraps the view in a new
 * callback adapter. The repository reports success or failure through that adapter, which calls
 * the view's matching completed or error method. Deleting a resume has no callback, so the view
 * gets no report of the result.
 */
using System;
using Renveto.IMUILib.Resume.Resume;
using Renveto.IMUILib.Resume.Resume.Local;
using Renveto.IMUILib.Resume.Resume.Remote;
using Renveto.IMUILib.Resume.Utils;
using Renveto.ZPVIP.Protocol.ZLog;

namespace Renveto.IMUILib.Resume
{
    class ResumeEncryptData
    {
        private const String TAG = "ResumeEncryptData";
        
        private ResumeDataRepository mResumeDataRepository;
        private IResumeContractView mResumeContractView;
        /**
     * 构造
     */
        public ResumeEncryptData(IResumeContractView resumeContractView)
        {
            mResumeDataRepository = ResumeDataRepository.Instance(ResumeLocalData.Instance(),
                ResumeRemoteData.Instance());
            mResumeContractView = resumeContractView;
        }

      
     
    /**
     * 加载简历信息
     *
     */
    public void LoadResumeData(String resumeId, String fontKey) {
            // A new adapter is made on every call, so each load reports on its own, to the view
            // held at the time of the call.
            ILoadResumeDataCallback myLoadResumeData = new MyLoadResumeDataCallback(mResumeContractView);
            mResumeDataRepository.GetResumeData(resumeId, fontKey, myLoadResumeData);
    }

    

    public void LoadResumeNumber(String resumeId)
        {
            mResumeDataRepository.GetResumeNumberData(resumeId, new MyLoadNumberDataCallback(mResumeContractView));
    }

       

    /// <summary>
    /// Nothing reaches the view from a delete.
    /// </summary>
    public void DeleteResumeData(String resumeId) {
            mResumeDataRepository.DeleteResumeData(resumeId);
        }



}


/// <summary>
/// Relays number results one to one: a loaded NumberBean goes to OnNumberCompleted, and a failure's
/// status and message go to OnNumberError.
/// </summary>
class MyLoadNumberDataCallback : ILoadNumberDataCallback
    {
        private IResumeContractView mResumeContractView;

        public MyLoadNumberDataCallback(IResumeContractView resumeContractView)
        {
            this.mResumeContractView = resumeContractView;
        }

        public void OnNumberBeanLoaded(NumberBean numberBean)
        {
            mResumeContractView.OnNumberCompleted(numberBean);
        }

        public void OnDataNotAvailable(int status, String errorMessage)
        {
            mResumeContractView.OnNumberError(status, errorMessage);
        }
    }

    /// <summary>
    /// Relays resume results the same way, to OnResumeCompleted or OnResumeError.
    /// </summary>
    class MyLoadResumeDataCallback : ILoadResumeDataCallback
    {
        private IResumeContractView mResumeContractView;

        public MyLoadResumeDataCallback(IResumeContractView resumeContractView)
        {
            this.mResumeContractView = resumeContractView;
        }

        public void OnDataNotAvailable(int status, String errorMessage)
        {
            mResumeContractView.OnResumeError(status, errorMessage);
        }

        public void OnResumeBeanLoaded(ResumeBean resumeBean)
        {
            mResumeContractView.OnResumeCompleted(resumeBean);
        }
    }
}
