using System.Windows.Controls;

namespace Renveto.ZPVIP.UserControls
{
    /// <summary>
    /// 页面基类
    /// </summary>
    public class BasePage : Page
    {
        /// <summary>
        /// 页面被放入 Frame 时调用
        /// </summary>
        public virtual void OnAddToFrame()
        {
        }
    }
}
