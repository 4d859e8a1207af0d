/*
 * Replaces the browser's native right-click menu with a WPF ContextMenu. The menu offers reload
 * and, when ShowMenuBackAndForward is set, forward and back, each bound to the browser's own
 * commands. When text is selected or paste is possible, the native menu is kept instead. Closing
 * the WPF menu cancels the pending browser menu callback, and the dismissal notification clears
 * the menu from the browser again.
 */
using CefSharp;
using CefSharp.Wpf;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Renveto.ZPVIP.Web.Handler
{
    public class WebMenuHandler : IContextMenuHandler
    {
        private readonly ChromiumWebBrowser browser;
        /// <summary>
        /// Read each time a menu is built, so changing it affects only the next right-click.
        /// </summary>
        internal bool ShowMenuBackAndForward { get; set; } = true;
        public WebMenuHandler(ChromiumWebBrowser browser)
        {
            this.browser = browser;
        }

        public void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame,
            IContextMenuParams parameters, IMenuModel model)
        {

        }

        public bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame,
            IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
        {
            return false; // Return false if you havne't handled the command
        }

        /// <summary>
        /// Runs synchronously on the browser's dispatcher and detaches the WPF menu, so a later
        /// right-click starts from no menu.
        /// </summary>
        public void OnContextMenuDismissed(IWebBrowser webBrowser, IBrowser ibrowser, IFrame frame)
        {
            browser.Dispatcher.Invoke(() =>
            {
                browser.ContextMenu = null;
            });
        }

        public bool RunContextMenu(IWebBrowser webBrowser, IBrowser ibrowser, IFrame frame,
            IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
        {
            //处于可编辑状态时，返回，不使用默认的菜单
            if (!String.IsNullOrEmpty(parameters.SelectionText) || (parameters.EditStateFlags & CefContextMenuEditState.CanPaste) != 0)
            {
                // false lets the browser show its default menu for selections and editable fields.
                return false;
            }

            // Invoke blocks until the menu is built on the UI thread, so browser.ContextMenu is
            // set before this method returns true to say the menu is being handled here.
            browser.Dispatcher.Invoke(() => {
                //创建一个新的菜单
                var menu = new ContextMenu { IsOpen = true };
                //注册密闭函数回调
                RoutedEventHandler handler = null;
                // The handler removes itself, so the menu no longer holds the closure or the
                // callback. It then cancels the callback unless that is already disposed, which
                // ends the browser's context-menu request.
                handler = (s, e) =>
                {
                    menu.Closed -= handler;
                    if(!callback.IsDisposed)
                        callback.Cancel();
                };
                menu.Closed += handler;


                // Icons are loaded through pack URIs from resources built into this assembly.
                menu.Items.Add(new MenuItem { Header = "刷新", Icon=GetImage("pack://application:,,,/Renveto.ZPVIP.Web;component/Res/Imgs/BtnWebReloadUnable.png"), Command = browser.ReloadCommand });
                if (ShowMenuBackAndForward)
                {
                    menu.Items.Add(new MenuItem { Header = "前进", Icon= GetImage("pack://application:,,,/Renveto.ZPVIP.Web;component/Res/Imgs/BtnWebForwardUnable.png"), Command = browser.ForwardCommand });
                    menu.Items.Add(new MenuItem { Header = "后退", Icon = GetImage("pack://application:,,,/Renveto.ZPVIP.Web;component/Res/Imgs/BtnWebBackUnable.png"), Command = browser.BackCommand });
                }
                browser.ContextMenu = menu;
            });
            return true;
        }

        /// <summary>
        /// 创建菜单图片
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        public Image GetImage(String uri)
        {
            // Builds a new Image on every call, because a WPF element can have only one parent and
            // each menu item needs its own icon.
            var image = new Image();
            image.Source = new BitmapImage(new Uri(uri));
            return image;
        }
    }
}
