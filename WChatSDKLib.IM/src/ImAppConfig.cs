namespace WChatSDKLib.IM
{
    /// <summary>
    /// SDK初始化配置
    /// </summary>
    public class ImAppConfig
    {
        public string AppDataDir { get; }
        public string AppName { get; }
        public string AppVersion { get; }
        public string AppId { get; }
        public bool IsCloseLog { get; }

        public ImAppConfig(string appDataDir, string appName, string appVersion, string appId, bool isCloseLog)
        {
            AppDataDir = appDataDir;
            AppName = appName;
            AppVersion = appVersion;
            AppId = appId;
            IsCloseLog = isCloseLog;
        }
    }
}
