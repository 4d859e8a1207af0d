/*
 * Request for the resume service's bindmobile path. The constructor only adds rid and platform as
 * parameters, and sending is left to the caller.
 */
using System.Threading.Tasks;
using ZENLELIA.Windows.ServerApi;

namespace Renveto.IMUILib.Resume.Task
{
    class ResumeNumberTask : QyImRestTask
    {
        public ResumeNumberTask(string rid, string platform) : base("https://resume.recruit.example/", "/resumeapi/bindmobile")
        {
            Param("rid", rid).Param("platform", platform);
        }
    }
}
