/// <summary>
/// JSON键名的帮助类，包含IM命令中使用的JSON键名
/// </summary>
namespace WChatSDKLib.IM.Command {
    /// <summary>
    /// [CmdJsonKeys] 命令JSON键名的帮助类
    /// </summary>
    public static class CmdJsonKeys {
        /// <summary>
        /// 命令名称的JSON键
        /// </summary>
        public const string Name = "name";
    }
}
