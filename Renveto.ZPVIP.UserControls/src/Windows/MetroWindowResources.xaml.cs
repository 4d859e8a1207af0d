namespace Renveto.ZPVIP.UserControls.Windows
{
    /// <summary>
    /// BaseResizeWindow 的模板资源
    /// </summary>
    public partial class MetroWindowResources
    {
        public MetroWindowResources()
        {
            InitializeComponent();
        }
    }
}
