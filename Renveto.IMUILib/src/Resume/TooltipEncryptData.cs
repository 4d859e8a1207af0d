/*
 * Loads tooltip data for a user, but first makes sure a font library is available. If the font key
 * is not "-1" and its font file exists under TIP_FONT_PATH, the repository is asked at once.
 * Otherwise a font library is downloaded on a thread-pool task, its key is stored through
 * FonkeyStorage, and the request is made with that new key. Answers go through
 * MyLoadTooltipDataCallback, which reads this object's view field only when the answer arrives.
 * Because of that, Detach, which clears the field, silences answers that are still pending.
 */
using System;
using Renveto.IMUILib.Resume.tooltip;
using Renveto.IMUILib.Resume.tooltip.Local;
using Renveto.IMUILib.Resume.tooltip.Remote;
using Renveto.IMUILib.Resume.Utils;
using Renveto.ZPVIP.Protocol.ZLog;
using ZLog = Renveto.ZPVIP.Protocol.ZLog;

namespace Renveto.IMUILib.Resume
{

    internal class TooltipEncryptData
    {

        private  const String TAG = "TooltipEncryptData";

        private TooltipDataRepository tooltipDataRepository;
        /// <summary>
        /// Internal so that MyLoadTooltipDataCallback can read it at answer time. It is null after
        /// Detach, so every use goes through ?.
        /// </summary>
        internal ITooltipContractView mTooltipContractView;
        /**
         * 构造
         */
        public TooltipEncryptData(ITooltipContractView tooltipContractView)
        {
            tooltipDataRepository = TooltipDataRepository.Instance(TooltipLocalData.Instance(),
                TooltipRemoteData.Instance());
            mTooltipContractView = tooltipContractView;
        }

        /**
         * 加载密语信息
         *
         */

        public void LoadTooltipData(String cuserId, String fontKey)
        {
            // The callback holds this object rather than the view, so a later Detach still takes
            // effect on it.
            ILoadTooltipDataCallback myLoadTooltipData = new MyLoadTooltipDataCallback(this);

            ZLog.Log.Debug("请求参数fontkey：" + fontKey + ":用户ID:" +
                   cuserId, TAG);
            // A key of "-1" always takes the download path, and so does a key whose font file is
            // missing.
            if (!fontKey.Equals("-1") &&
                ZPEncryptUtil.FontIsExist(fontKey, ZPEncryptConfig.TIP_FONT_PATH))
            {
                ZLog.Log.Debug("本地有字体库", TAG);
                tooltipDataRepository.GetTooltipData(cuserId, fontKey, myLoadTooltipData);
            }
            else
            {

                // Task.Run is not awaited, so this method returns before the download finishes.
                // The error report in this branch then runs on a pool thread, not on the caller's
                // thread.
                System.Threading.Tasks.Task.Run(
                    () =>
                    {
                        var fontBean = FontLib.DownloadFontLib();

                        if (fontBean != null)
                        {
                            ZLog.Log.Debug("请求字体库成功", TAG);
                            // The downloaded key is stored before the request, and the request
                            // uses that key rather than the one passed in.
                            FonkeyStorage.Instance().SetFontkey(fontBean.FontKey);
                            tooltipDataRepository.GetTooltipData(cuserId, fontBean.FontKey, myLoadTooltipData);
                        }
                        else
                        {
                            ZLog.Log.Debug("首次获得字体库失败", TAG);
                            // Status 101 marks a failed font download. The view may already have
                            // been detached.
                            mTooltipContractView?.OnTooltipError(101, "首次获得字体库失败");
                        }
                    });
            }

        }

        /// <summary>
        /// The view has moved on to another user: answers still on their way are dropped.
        /// </summary>
        public void Detach()
        {
            mTooltipContractView = null;
        }
    }

    internal class MyLoadTooltipDataCallback : ILoadTooltipDataCallback
    {
        private TooltipEncryptData mTooltipEncryptData;

        public MyLoadTooltipDataCallback(TooltipEncryptData tooltipEncryptData)
        {
            this.mTooltipEncryptData = tooltipEncryptData;
        }

        public void OnDataNotAvailable(int status, String errorMessage)
        {
            mTooltipEncryptData.mTooltipContractView?.OnTooltipError(status, errorMessage);
        }

        public void OnTooltipBeanLoaded(TooltipBean tooltipBean)
        {
            mTooltipEncryptData.mTooltipContractView?.OnTooltipCompleted(tooltipBean);
        }
    }
}
