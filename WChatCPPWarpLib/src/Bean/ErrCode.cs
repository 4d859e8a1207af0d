/*
 * Maps integer result codes to named ErrCode values, each with a DescriptionAttribute holding the
 * message text for that code. Zero means success. Negative values cover local argument, send, DLL
 * and adapter failures. Small positive values cover the internet interface layer. The 40xxx and
 * 41xxx ranges cover authentication, binding and relationship failures.
 */
using System.ComponentModel;

namespace WChatCPPWarpLib.Bean
{
    /// <summary>
    /// Every member has an explicit value, so declaration order does not change any number. An int
    /// that matches no member still casts to ErrCode, but it has no Description.
    /// </summary>
    public enum ErrCode
    {
        [Description("成功")]
        SUCCEED = 0,
        [Description("入参为空!!")]
        ERR_ARGS_EMPTY_OR_NULL = -200,
        [Description("发送消息接收方无效!!")]
        ERR_SEND_MSG_TO_INVALID = -201,
        [Description("发送消息发收方无效!!")]
        ERR_SEND_MSG_SENDER_INVALID = -202,
        [Description("消息转换错误!!")]
        ERR_SEND_MSG_CONVERT = -203,
        [Description("发送消息消息结构无效!!")]
        ERR_SEND_MSG_CONTENT_INVALID = -204,
        [Description("取消发送消息!!")]
        ERR_SEND_MSG_CANCELED = -205,
        [Description("调用DLL报错!!")]
        ERR_DLL = -206,

        // ****** 适配层错误码定义 *****
        [Description("适配层Buf数据解析出错")]
        ERR_BUF_PARSER = -100,

        // ****** 互联网接口层错误码定义 *****
        [Description("系统异常，请稍后重试！#1")]
        UNKNOWN_ERROR = 1,
        [Description("您的账户在其他设备登录,请确认您的账号安全并重新登录")]
        YOU_HAVE_BEEN_KICKED_OFF = 2,
        [Description("系统异常，请重新登录后再试#3")]
        LOCAL_DATA_NOT_FIND = 3,
        [Description("登录异常，请重新登录后再试#4")]
        NO_USER = 4,
        [Description("传入的url不合法")]
        INVALID_URL = 5,
        [Description("您尚未登录完成，请稍后...")]
        YOU_HAVE_NOT_LOGGED_IN = 6,
        [Description("网络连接失败，请检查后重试#7")]
        NETWORK_IS_DOWN = 7,
        [Description("系统异常，请稍后重试#8")]
        IMTOKEN_IS_EXPIRED = 8,
        /// <summary>
        /// Its message text is nearly the same as that of the expired-token code, so only the
        /// number tells the two cases apart.
        /// </summary>
        [Description("系统异常，请稍后重试#9")]
        IMTOKEN_IS_INVALID = 9,
        [Description("系会话不存在")]
        TALK_NOT_EXIST = 10,
        [Description("用户不存在")]
        USER_NOT_EXIST = 11,
        [Description("消息不存在")]
        MSG_NOT_EXIST = 12,
        [Description("参数无效")]
        INVALID_ARGUMENT = 13,

        // ****** 鉴权模块错误码 *****
        [Description("获取验证码失败")]
        API_GET_CAPTCHA_FAIL = 40019,
        [Description("校验验证码失败")]
        API_VALIDATE_CAPTCHA_FAIL = 40020,
        [Description("需要获取验证码")]
        API_NEED_GET_CAPTCHA_FIAL = 40021,
        [Description("反垃圾SCF异常")]
        API_ANTI_GARBAGE_FIAL = 40022,
        [Description("SCF服务未知方法")]
        API_UNKNOWN_SCF_FUNCTION = 40023,

        // ****** 绑定模块错误码 *****
        [Description("服务端创建用户失败")]
        API_CREATE_USER_FAILED = 41001,
        [Description("服务端绑定用户失败")]
        API_BIND_USER_FAILED = 41002,
        [Description("用户信息更新失败")]
        API_UPDATE_USERINFO_FAILED = 41003,
        [Description("用户信息获取失败")]
        API_GET_USERINFO_FAILED = 41004,
        [Description("用户信息可能包含不合适的内容")]
        API_USERINFO_NOT_FILTERED = 41005,
        [Description("重复绑定")]
        API_RE_BOUND_ERROR = 41006,
        [Description("用户资料服务异常")]
        API_USER_SCF_EXCEPTION = 41007,

        // ****** 关系链模块错误码 *****
        [Description("服务端异常")]
        API_USER_RELATION_FAILED = 41101,
        [Description("您已经被拉黑")]
        API_YOU_ARE_IN_BLACKLIST = 41102,
        [Description("您已经将对方拉黑")]
        API_HE_IS_IN_BLACKLIST = 41103,
        /// <summary>
        /// Its message text matches 41101 exactly, so only the numeric value distinguishes the two.
        /// </summary>
        [Description("服务端异常")]
        API_PARSE_USERINFO_FAILED = 41104,
    }
}
