/*
 * Receives either a loaded TooltipBean or a status code with an error message.
 */
namespace Renveto.IMUILib.Resume.tooltip
{
    public interface ILoadTooltipDataCallback
    {
        void OnTooltipBeanLoaded(TooltipBean tooltipBean);

        void OnDataNotAvailable(int status, string errorMessage);
    }
}
