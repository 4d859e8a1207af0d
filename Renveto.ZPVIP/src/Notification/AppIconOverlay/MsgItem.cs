namespace Renveto.ZPVIP.Notification.AppIconOverlay
{
    /// <summary>
    /// 托盘悬浮列表中的一条未读会话
    /// </summary>
    public class MsgItem
    {
        public string Icon { get; set; }

        public string Name { get; set; }

        public int UnReadNum { get; set; }

        public string ClickRouterPath { get; set; }
    }
}
