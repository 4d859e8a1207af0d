/*
 * A REST task for the check-video-call endpoint. It sends the logged-in user's UID as cuid and the
 * given ruid, and its result type CheckVoidResult carries a code and a message.
 */
namespace Renveto.IMUILib.WebRTC
{
using ZENLELIA.Windows.ServerApi;
    using Renveto.ZPVIP.Commons.Passport;
    using Renveto.ZPVIP.ServerApi;

    public class CheckVideoTask: QyDeskRestTask<CheckVoidResult>
    {
        public CheckVideoTask(string ruid) : base("https://desk-api.example/", "/im/checkvideocall")
        {

            // The UID is read when the task is built, so the task uses whoever is logged in at
            // that moment.
            var currentUid = UserManager.Passport.UID;

            this.Param("cuid", currentUid);
            this.Param("ruid", ruid);
        }
    }

    public class CheckVoidResult
    {
        public string code;  // 返回码

        public string msg; // 返回消息
    }
}
