/*
 * A Prism module. RegisterTypes hands the executing assembly to RegisterAssembly so its types
 * reach the container. OnInitialized then maps six region names to view types, so that Prism
 * builds each view when a region with that name appears. Prism calls RegisterTypes before
 * OnInitialized, so the views can be resolved by the time the regions fill.
 */
using System.Windows;
using Prism.Ioc;
using Prism.Modularity;
using Renveto.IMUILib.Chat.Views;
using Renveto.IMUILib.Dependency;
using Renveto.IMUILib.Resume;

namespace Renveto.IMUILib
{
    public class IMModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
           var manager = containerProvider.Resolve<Prism.Regions.IRegionManager>();
            // The region names must match the names declared by the hosting XAML; a view whose
            // name matches no region is never shown.
            manager.RegisterViewWithRegion("ListViewRegion", typeof(IMListView));
            manager.RegisterViewWithRegion("ResumeViewRegion", typeof(IMResumeView));
            manager.RegisterViewWithRegion("HeadViewRegion", typeof(IMChatHeadView));
            manager.RegisterViewWithRegion("ChatViewRegion", typeof(IMChatView));
            manager.RegisterViewWithRegion("ChatContentRegion", typeof(IMChatContentView));
            manager.RegisterViewWithRegion("InputViewRegion", typeof(IMChatInputView));
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterAssembly(System.Reflection.Assembly.GetExecutingAssembly());
        }
    }
}
