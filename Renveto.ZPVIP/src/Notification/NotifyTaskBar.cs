using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using globle = Renveto.ZPVIP.Properties;
using Renveto.ZPVIP.Notification;
using Renveto.ZPVIP.Router;
using Renveto.ZPVIP.Main;
using Renveto.ZPVIP.Commons.Passport;
using Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.Utils;
using Renveto.ZPVIP.ZLogDataServices;
using Renveto.ZPVIP.Protocol;
using System.Collections.Generic;
using Renveto.IMUILib.ImSdk.Cache;
using Renveto.ZPVIP.Notification.AppIconOverlay;
using Renveto.ZPVIP.AutoUpdate;
using WChatSDKLib.IM;
using WChatSDKLib.IM.Utils;
using ZLog = Renveto.ZPVIP.Protocol.ZLog.Log;

namespace Renveto.ZPVIP.Notification
{
    /// <summary>
    /// 任务栏
    /// </summary>
    public class NotifyTaskBar
    {
        /// <summary>
        /// WinForms tray icon; WPF has no native tray support.
        /// </summary>
        static NotifyIcon notifyIcon;

        /// <summary>
        /// 提示内容
        /// </summary>
        private static readonly string AreaText = "招才猫";

        /// <summary>
        /// 存放图标的路径
        /// </summary>
        public static readonly string AeraIcon = "pack://application:,,,/Res/Ico/IconApp.ico";

        /// <summary>
        /// 存放图标的路径
        /// </summary>
        public static readonly string AeraNull = "pack://application:,,,/Res/Ico/IconNotify.ico";

        /// <summary>
        /// 是否显示
        /// </summary>
        static bool AreaVisibility = true;

        static List<ToolStripMenuItem> AreaMenuItems;

        /// <summary>
        /// 启动托盘
        /// </summary>
        public static void Initialized()
        {
            AreaMenuItems = MenuItemsArray();
            notifyIcon = new NotifyIcon();
            notifyIcon.Text = AreaText;
            notifyIcon.Icon = GetIconSource(AeraIcon);
            notifyIcon.Visible = AreaVisibility;
            if (AreaMenuItems != null && AreaMenuItems.Count > 0)
            {
                notifyIcon.ContextMenuStrip = new ContextMenuStrip();
                notifyIcon.ContextMenuStrip.Items.AddRange(AreaMenuItems.ToArray());
            }
            notifyIcon.Click += NotifyIconClick;
            notifyIcon.MouseMove += NotifyIconMouseMove;
            notifyIcon.MouseDown += NotifyIconMouseDown;
            notifyIcon.MouseUp += NotifyIconMouseUp;
        }

        private static void NotifyIconClick(object sender, EventArgs eventArgs)
        {
            try
            {
                // Click delivers plain EventArgs typed as MouseEventArgs; only left clicks act,
                // and right clicks open the context menu instead.
                if (eventArgs is MouseEventArgs e && e.Button == MouseButtons.Left)
                {
                    ZLog.Trace("notify_icon_click", NotifyFlashingManager.IsFlashing ? "1" : "0");
                    ZPNoticationManager.IconClick();
                }
            }
            catch (Exception e)
            {
                ZPLog.D(e.ToString());
            }
        }

        static void NotifyIconMouseUp(object sender, MouseEventArgs e)
        {
            ZPLog.D("NotifyIconMouseUp");
        }
        static void NotifyIconMouseDown(object sender, MouseEventArgs e)
        {
            ZPLog.D("NotifyIconMouseDown");
        }

        private static readonly AppIconMouseMoveControl _mouseMoveControl = new AppIconMouseMoveControl();

        private static void MouseEnterNotifyStatusChanged(object sender, bool isEnter)
        {
            _mouseMoveControl.OnMouseOverEvent(isEnter);
        }

        //鼠标移动 创建托盘图标鼠标移入，开关
        static NotifyIconMouseHelper _iconMouseHelper;
        /// <summary>
        /// Each move event feeds the helper, which turns them into enter/leave changes; it is
        /// created lazily on the first move.
        /// </summary>
        private static void NotifyIconMouseMove(object sender, MouseEventArgs e)
        {
            if (_iconMouseHelper == null)
            {
                _iconMouseHelper = new AppIconOverlay.NotifyIconMouseHelper();
                _iconMouseHelper.MouseEnterNotifyStatusChanged += MouseEnterNotifyStatusChanged;
            }
            _iconMouseHelper.MouseEnter();
        }
        private class AppIconMouseMoveControl
        {
            private long _lastShowTime;
            public void OnMouseOverEvent(bool isEnter)
            {
                if (!UserManager.IsLogin())
                    return;
                // Hover previews are throttled to one per 3000 ms; Abs also covers a clock that
                // moved backwards.
                if (Math.Abs(TimeUtils.CurrentTimeMillis() - _lastShowTime) < 3000) return;
                if (isEnter)
                {
                    _lastShowTime = TimeUtils.CurrentTimeMillis();
                    Show();
                }
            }

            private void Show()
            {
                // With no unread chats, any open preview is closed instead of showing an empty
                // one.
                var list = ImChatDataSource.Instance.LastUnReadChats;
                if (list == null || list.Count <= 0)
                {
                    AppIconOverlayHelper.Close();
                    return;
                }

                var datas = new List<MsgItem>();
                foreach (var chatBean in list)
                {
                    if (chatBean == null) continue;
                    // Items are added from the fetch callback, so datas holds only users whose
                    // info has arrived before Show is called below.
                    ImSdkMgr.UserDataMgr.FetchUserInfo(chatBean.OtherUser, info =>
                    {
                        datas.Add(new MsgItem
                        {
                            Icon = info.userIcon,
                            Name = info.userName,
                            UnReadNum = chatBean.UnreadMsgCount,
                            ClickRouterPath = $"zpvip://native/main/im?data={info.cUid}"
                        });
                    });
                }

                AppIconOverlayHelper.Show(datas, ImChatDataSource.Instance.TotalUnreadCount, "zpvip://native/main/im");
            }
        }

        /// <summary>
        /// 释放托盘图标
        /// </summary>
        public static void Dispose()
        {
            if (notifyIcon != null)
            {
                notifyIcon.Visible = false;
                notifyIcon.Dispose();
            }

            // Dispose assumes Initialized ran, because AreaMenuItems is only assigned there.
            AreaMenuItems.Clear();
            StopFlashing();
        }

        #region 闪烁
        public static void StartFlashing()
        {
            // UInt32.MaxValue flashes the main window until stopped, at 1000 ms intervals.
            NotifyFlashingManager.FlashWindow(AppInfo.MainWindow, UInt32.MaxValue, 1000);
            NotifyFlashingManager.FlashIcon(notifyIcon);
        }

        public static void StopFlashing()
        {
            Utils.Utils.InvokeOnUIThread(() =>
            {
                NotifyFlashingManager.StopFlashingWindow(AppInfo.MainWindow);
                NotifyFlashingManager.StopFlashIcon();
            });
        }
        #endregion

        #region 右键菜单
        /// <summary>
        /// 初始化类型集合
        /// </summary>
        private static List<ToolStripMenuItem> MenuItemsArray()
        {
            var items = new List<ToolStripMenuItem>();

            //打开
            ToolStripMenuItem items_open = new ToolStripMenuItem("打开");
            items_open.Click += ItemActivate_Click;

            //系统设置
            ToolStripMenuItem items_setting = new ToolStripMenuItem("系统设置");
            items_setting.Click += ItemSetting_Click;

            //检查更新
            ToolStripMenuItem items_update = new ToolStripMenuItem("检查更新");
            items_update.Click += ItemUpdate_Click;

            //退出
            ToolStripMenuItem items_exit = new ToolStripMenuItem("退出");
            items_exit.Click += ItemExit_Click;


            items.Add(items_open);
            items.Add(items_setting);
            items.Add(items_update);
            items.Add(items_exit);

            // The dev tools item appears only when the toolkit type can be resolved at runtime.
            if (IsShowDevTools())
            {
                //开发工具
                ToolStripMenuItem items_devtools = new ToolStripMenuItem("开发工具");
                items_devtools.Click += ItemDevTools_Click;
                items.Add(items_devtools);
            }
            return items;
        }

        private static void ItemExit_Click(object sender, EventArgs e)
        {
            if (UserManager.IsLogin())
                ZLog.Trace("login_out_menu_click");

            Utils.Utils.InvokeOnUIThread(()=> {
                System.Windows.Application.Current.Shutdown();
            });
        }

        private static void ItemUpdate_Click(object sender, EventArgs e)
        {
            // During a forced update the menu actions only bring the update window to front.
            if (UpdateManager.IsForceUpdating)
            {
                UpdateManager.ActivateForceWindow();
                return;
            }
            ZLog.Trace("update_check");
            UpdateManager.ShowUpdate(true);
        }

        private static void ItemSetting_Click(object sender, EventArgs e)
        {
            if (UpdateManager.IsForceUpdating)
            {
                UpdateManager.ActivateForceWindow();
                return;
            }
            RouterManager.GetInstance().RouterHandler("zpvip://native/main/settings");
        }

        private static void ItemActivate_Click(object sender, EventArgs e)
        {
            if (UpdateManager.IsForceUpdating)
            {
                UpdateManager.ActivateForceWindow();
                return;
            }
            MainWindow.ShowWindow();
        }

        private static void ItemDevTools_Click(object sender, EventArgs e)
        {
            ReflectionUtils.GetInvokeMethod("Renveto.Dev.Toolkits", "Renveto.Dev.Toolkits.TestKitsManager", "ShowTestKitsWindow");
        }

        private static bool IsShowDevTools() => ReflectionUtils.GetType("Renveto.Dev.Toolkits", "Renveto.Dev.Toolkits.TestKitsManager") != null;
        #endregion

        private static Icon GetIconSource(string icon)
        {
            // The pack URI must name an embedded application resource or GetResourceStream fails.
            return icon == null ? null : new Icon(System.Windows.Application.GetResourceStream(new Uri(icon)).Stream);
        }
    }
}
