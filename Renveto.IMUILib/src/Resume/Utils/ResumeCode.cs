namespace Renveto.IMUILib.Resume.Utils
{
    /// <summary>
    /// 该类中包含了前端所使用的状态码常量
    /// </summary>
    internal class ResumeCode
    {
        #region 请求状态码
        /// <summary> 请求简历详细数据默认失败码 </summary>
        public const int RESUME_DEFAULT_FAIL = 101;
        /// <summary> 简历详情正常码 </summary>
        public const int RESUME_SUCCEED = 0;
        /// <summary> 简历被删除码 </summary>
        public const int RESUME_DELETE = 14000004;
        #endregion

        #region tooltip方面状态码
        /// <summary> 求职者没有下载过这份简历 </summary>
        public const int BIZSTATE_NO_DOWNLOAD = 1;
        /// <summary> 求职者下载过这份简历 </summary>
        public const int BIZSTATE_DOWNLOAD = 2;
        /// <summary> 用户收到过这份简历，没有回复 </summary>
        public const int BIZSTATE_RECEIVE_NO_REPLY = 3;
        /// <summary> 用户收到过这份简历，并且已回复 </summary>
        public const int BIZSTATE_RECEIVE_REPLY = 4;
        #endregion

        #region 字体方面状态码
        /// <summary> 没有进行字体保护 </summary>
        public const int PPSTATE_NO_PROTECT = 1;
        /// <summary> 没有在有效期内进行了字体保护，并且没有保护密码 </summary>
        public const int PPSTATE_PROTECT_NO_PWD = 2;
        /// <summary> 没有在有效期内进行了字体保护，并且有保护密码 </summary>
        public const int PPSTATE_PROTECT_PWD = 3;
        /// <summary> 在有效期内进行了字体保护，并且保护期已过 </summary>
        public const int PPSTATE_PROTECT_DUE = 4;
        #endregion
    }
}
