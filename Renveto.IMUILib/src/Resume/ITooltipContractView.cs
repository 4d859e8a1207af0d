using Renveto.IMUILib.Resume.tooltip;

namespace Renveto.IMUILib.Resume
{
    interface ITooltipContractView
    {
        /// <summary>
        /// 获取信息完成
        /// </summary>
        /// <param name="tooltipBean"></param>
        void OnTooltipCompleted(TooltipBean tooltipBean);

        /**
         * 获取简历信息失败
         * @param error
         * @param errorMessage
         */
        void OnTooltipError(int error, string errorMessage);
    }
}
