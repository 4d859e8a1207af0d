/*
 * Plain profile record filled from the login-success reply; the passport is attached to it
 * afterwards.
 */
namespace Renveto.ZPVIP.Commons.Passport.Entiry
{
    public class UserInfo
    {
        public string icon;
        public string nickname;
        public string userName;
        public PassportInfo passport;
    }
}
