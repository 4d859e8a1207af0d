/*
 * Resume model types, plus the repository that decides where a resume comes from.
 * ResumeDataRepository answers from a shared LRU cache keyed by resume id when the cache is not
 * flagged dirty, the id is cached and the font for the requested key exists. In any other case it
 * asks ResumeRemoteData, wrapping the caller's callback so that each loaded resume is cached
 * before the caller sees it. Errors and secret-number results pass straight through their
 * wrappers. DeleteResumeData evicts one id, so the next request for it goes to the network.
 */
using System.Windows;
using ZLog = Renveto.ZPVIP.Protocol.ZLog;
namespace Renveto.IMUILib.Resume.Resume
{
    using System.Collections.Generic;

    using Renveto.ZPVIP.Protocol;

    using Renveto.ZPVIP.Picture.ZPImage.Utils;

    using Renveto.IMUILib.Resume.Utils;

    using Newtonsoft.Json;

    /// <summary>
    /// 证书bean
    /// </summary>
    public class Certificate
    {

        private string name;


        private string date;

        private List<string> photoList;

        private string pic;

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        public string Date
        {
            get
            {
                return date;
            }

            set
            {
                date = value;
            }
        }

        public List<string> PhotoList
        {
            get
            {
                return photoList;
            }

            set
            {
                photoList = value;
            }
        }

        public string Pic
        {
            get
            {
                return pic;
            }

            set
            {
                pic = value;
            }
        }
    }

    /// <summary>
    /// 技能bean
    /// </summary>
    public class Skill
    {


        private string name;


        private string level;

        private string levelName;


        private string years;

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        public string Level
        {
            get
            {
                return level;
            }

            set
            {
                level = value;
            }
        }

        public string LevelName
        {
            get
            {
                return levelName;
            }

            set
            {
                levelName = value;
            }
        }

        public string Years
        {
            get
            {
                return years;
            }

            set
            {
                years = value;
            }
        }
    }

    /// <summary>
    /// 作品bean
    /// </summary>
    public class PerformanceBean
    {


        private string performance;


        private string description;

        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                description = value;
            }
        }

        public string Performance
        {
            get
            {
                return performance;
            }

            set
            {
                performance = value;
            }
        }
    }

    /// <summary>
    /// Net 简历节本信息详情
    /// </summary>
    public class ResumeNetBean
    {

        /// <summary>
        /// ResumeRemoteData checks this against 14000004 (expired token) and
        /// ResumeCode.RESUME_SUCCEED; data is read only in the success case.
        /// </summary>
        public int code { get; set; }


        public string message { get; set; }


        public ResumeBean data { get; set; }
    }

    /// <summary>
    /// 数据来源存储器
    /// </summary>
    internal class ResumeDataRepository : IResumeDataSource
    {

        private const string TAG = "ResumeDataRepository";
        private static readonly object syncLocker = new object();

        /// <summary>
        /// Public and static so the nested callback can write to it directly; its capacity is
        /// ZPEncryptConfig.RESUME_CACHE_SIZE entries.
        /// </summary>
        public static ZPLRUCache<ResumeBean> cacheDatas = new ZPLRUCache<ResumeBean>(ZPEncryptConfig.RESUME_CACHE_SIZE);
        private static ResumeDataRepository _instance = null;

        /// <summary>
        /// While true, every GetResumeData call skips the cache and fetches remotely.
        /// </summary>
        private bool mCacheIsDirty = false;

        private Renveto.IMUILib.Resume.Resume.Local.ResumeLocalData mResumeLocalData;

        private Renveto.IMUILib.Resume.Resume.Remote.ResumeRemoteData mResumeRemoteData;

        private ResumeDataRepository(Renveto.IMUILib.Resume.Resume.Local.ResumeLocalData resumeLocalData, Renveto.IMUILib.Resume.Resume.Remote.ResumeRemoteData resumeRemoteData)
        {
            mResumeLocalData = resumeLocalData;
            mResumeRemoteData = resumeRemoteData;
        }

        /// <summary>
        /// The arguments matter only on the first call; later calls return the existing instance
        /// and ignore them.
        /// </summary>
        public static ResumeDataRepository Instance(Renveto.IMUILib.Resume.Resume.Local.ResumeLocalData resumeLocalData, Renveto.IMUILib.Resume.Resume.Remote.ResumeRemoteData resumeRemoteData)
        {
            if (_instance == null)
            {
                lock (syncLocker)
                {
                    if (_instance == null)
                    {
                        _instance = new ResumeDataRepository(resumeLocalData, resumeRemoteData);
                    }
                }
            }

            return _instance;
        }

        /// <summary>
        /// Example: if "r1" is cached and the font for "k" is on disk, GetResumeData("r1", "k", cb)
        /// answers from memory at once. If either test fails, it fetches remotely. The font test
        /// uses the caller's key, not the cached bean's fontKey.
        /// </summary>
        public void GetResumeData(string resumeId, string fontKey, ILoadResumeDataCallback callback)
        {
            if (mCacheIsDirty)
            {
                mResumeRemoteData.GetResumeData(resumeId, fontKey, new ZPLoadResumeDataCallback(callback, mResumeLocalData, resumeId));
            }
            else if (!mCacheIsDirty && cacheDatas.Get(resumeId) != null && ZPEncryptUtil.FontIsExist(fontKey, ZPEncryptConfig.RESUME_FONT_PATH))
            {
                ZLog.Log.Debug("获得内存中的数据", TAG);
                callback.OnResumeBeanLoaded(cacheDatas.Get(resumeId));
            }
            else
            {
                // The wrapper caches the result under the requested resumeId once it loads.
                mResumeRemoteData.GetResumeData(resumeId, fontKey, new ZPLoadResumeDataCallback(callback, mResumeLocalData, resumeId));
            }
        }

        public void GetResumeNumberData(string resumeId, ILoadNumberDataCallback callback)
        {
            // Secret numbers are never cached; the wrapper only forwards both outcomes.
            mResumeRemoteData.GetResumeNumberData(resumeId, new ZPLoadNumberDataCallback(callback));
        }

        /// <summary>
        /// 删除内存中简历数据
        /// </summary>
        /// <param name="resumeId"></param>
        public void DeleteResumeData(string resumeId)
        {
            ZLog.Log.Debug("删除内存中简历数据", TAG);
            cacheDatas.Remove(resumeId);
        }

        /// <summary>
        /// Decorator that stores each loaded resume in cacheDatas and then forwards to the caller's
        /// callback.
        /// </summary>
        private class ZPLoadResumeDataCallback : ILoadResumeDataCallback
        {
            private ILoadResumeDataCallback mCallback;

            private Local.ResumeLocalData mResumeLocalData;

            private string mResumeId;

            public ZPLoadResumeDataCallback(ILoadResumeDataCallback callback, Local.ResumeLocalData resumeLocalData, string resumeId)
            {
                mCallback = callback;
                mResumeLocalData = resumeLocalData;
                mResumeId = resumeId;
            }


            public void OnDataNotAvailable(int status, string errorMessage)
            {
                mCallback.OnDataNotAvailable(status, errorMessage);
            }


            public void OnResumeBeanLoaded(ResumeBean resumeBean)
            {
                // Stored under the requested id before forwarding, so a re-request made from
                // inside the caller's callback already hits the cache. On the download path this
                // runs on a thread-pool thread.
                ResumeDataRepository.cacheDatas.Set(mResumeId, resumeBean);
                ZLog.Log.DebugN("当前内存大小：" + ResumeDataRepository.cacheDatas._size, TAG);
                mCallback.OnResumeBeanLoaded(resumeBean);
            }
        }

        /// <summary>
        /// Pure pass-through with no caching or transformation.
        /// </summary>
        private class ZPLoadNumberDataCallback : ILoadNumberDataCallback
        {
            private ILoadNumberDataCallback mCallback;

            public ZPLoadNumberDataCallback(ILoadNumberDataCallback callback)
            {
                mCallback = callback;
            }


            public void OnDataNotAvailable(int status, string errorMessage)
            {
                mCallback.OnDataNotAvailable(status, errorMessage);
            }


            public void OnNumberBeanLoaded(Renveto.IMUILib.Resume.Resume.Remote.NumberBean numberBean)
            {
                mCallback.OnNumberBeanLoaded(numberBean);
            }
        }
    }
}
