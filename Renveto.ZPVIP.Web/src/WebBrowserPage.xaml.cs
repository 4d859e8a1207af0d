using Renveto.ZPVIP.UserControls;

namespace Renveto.ZPVIP.Web
{
    /// <summary>
    /// 以页面形式承载网页
    /// </summary>
    public partial class WebBrowserPage : BasePage
    {
        public WebBrowserPage()
        {
            InitializeComponent();
        }
    }
}
