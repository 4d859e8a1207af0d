namespace Renveto.ZPVIP.Commons.ZLog
{
    /// <summary>
    /// 日志与埋点开关
    /// </summary>
    public static class ZLogConfig
    {
        // 日志文件内容加密
        public static bool EncryptionEnable = true;

        // 日志上传使用测试 Wos 地址
        public static bool UseDebugWosHost = false;

        // 埋点上传使用测试地址
        public static bool TraceUseDebugHost = false;

        // 埋点立即上传
        public static bool TraceUseImmediate = false;
    }
}
