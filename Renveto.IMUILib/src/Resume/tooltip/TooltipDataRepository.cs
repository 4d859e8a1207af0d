/*
 * Front for tooltip data. It serves a user's TooltipBean from a shared LRU cache when it can and
 * otherwise asks TooltipRemoteData. Remote results pass through ZPLoadTooltipDataCallback, which
 * stores successful beans in the cache under the user id before forwarding them and replaces any
 * error with status 101 and a fixed message. The single instance keeps the local and remote
 * sources passed on the first call.
 */
using Renveto.IMUILib.Resume.tooltip.Local;
using Renveto.IMUILib.Resume.tooltip.Remote;
using Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.Picture.ZPImage.Utils;

namespace Renveto.IMUILib.Resume.tooltip
{
    class TooltipDataRepository:ITooltipDataSource
    {
        private const string TAG = "TooltipDataRepository";

        /// <summary>
        /// While true, every call skips the cache and goes straight to the remote source.
        /// </summary>
        private bool mCacheIsDirty;

        private TooltipLocalData mTooltipLocalData;
        private TooltipRemoteData mTooltipRemoteData;

        private static readonly object syncLocker = new object();
        /// <summary>
        /// Static, so it is shared by every caller and keyed by user id. Its capacity comes from
        /// ZPEncryptConfig.TIP_CACHE_SIZE.
        /// </summary>
        public static ZPLRUCache<TooltipBean> cacheDatas = new ZPLRUCache<TooltipBean>(Utils.ZPEncryptConfig.TIP_CACHE_SIZE);
        private static TooltipDataRepository _instance = null;

        private TooltipDataRepository(TooltipLocalData tooltipLocalData, TooltipRemoteData tooltipRemoteData)
        {
            mTooltipLocalData = tooltipLocalData;
            mTooltipRemoteData = tooltipRemoteData;
        }

        /// <summary>
        /// The arguments matter only on the first call. Later calls return the existing instance
        /// whatever they pass.
        /// </summary>
        public static TooltipDataRepository Instance(TooltipLocalData tooltipLocalData,
            TooltipRemoteData tooltipRemoteData)
        {
            if (_instance == null)
            {
                lock (syncLocker)
                {
                    if (_instance == null)
                        _instance = new TooltipDataRepository(tooltipLocalData, tooltipRemoteData);
                }
            }

            return _instance;
        }

        public void GetTooltipData(string cuserId, string fontKey, ILoadTooltipDataCallback callback)
        {
            if (mCacheIsDirty)
            {
                mTooltipRemoteData.GetToolTipData(cuserId, fontKey, new ZPLoadTooltipDataCallback(mTooltipLocalData, cuserId, callback));
                return;
            }

            // A cached bean is used only if the font file for the caller's key also exists.
            // Otherwise the remote path fetches the data, and the font if needed, again.
            if (!mCacheIsDirty && cacheDatas.Get(cuserId) != null && Utils.ZPEncryptUtil.FontIsExist(fontKey, Utils.ZPEncryptConfig.TIP_FONT_PATH))
            {
                Renveto.ZPVIP.Protocol.ZLog.Log.Debug("头部数据获得内存中的数据", TAG);
                callback.OnTooltipBeanLoaded(cacheDatas.Get(cuserId));
                return;
            }

            mTooltipRemoteData.GetToolTipData(cuserId, fontKey, new ZPLoadTooltipDataCallback(mTooltipLocalData, cuserId, callback));
        }

        private class ZPLoadTooltipDataCallback : ILoadTooltipDataCallback
        {
            private ILoadTooltipDataCallback mCallback;

            private TooltipLocalData mTooltipLocalData;

            private string mCuserId;

            public ZPLoadTooltipDataCallback(TooltipLocalData tooltipLocalData, string cuserId, ILoadTooltipDataCallback callback)
            {
                mCallback = callback;
                mTooltipLocalData = tooltipLocalData;
                mCuserId = cuserId;
            }

            /// <summary>
            /// Caching happens before the caller is notified, so a caller that asks again from
            /// inside its callback already finds the entry.
            /// </summary>
            public void OnTooltipBeanLoaded(TooltipBean tooltipBean)
            {
                // 保存头部数据数据本地
                TooltipDataRepository.cacheDatas.Set(mCuserId, tooltipBean);
                // 回调通知上级
                mCallback.OnTooltipBeanLoaded(tooltipBean);
            }

            public void OnDataNotAvailable(int status, string errorMessage)
            {
                // The incoming status and message are discarded, so callers always see 101 and the
                // same fixed text.
                mCallback.OnDataNotAvailable(101, "请求数据失败");
            }
        }
    }
}
