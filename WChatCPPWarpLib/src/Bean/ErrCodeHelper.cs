namespace WChatCPPWarpLib.Bean
{
    public static class ErrCodeHelper
    {
        public static int Code(this ErrCode code)
        {
            return (int)code;
        }
    }
}
