/*
 * Logout reasons numbered 1 to 3: user logout, kick-out and error.
 */
namespace WChatSDKLib.IM {
    public enum ImLogoutCode {
        ERR_CODE_USER_LOGOUT = 1,
        ERR_CODE_KICKOUT = 2,
        ERR_CODE_ERROR = 3,
    }
}
