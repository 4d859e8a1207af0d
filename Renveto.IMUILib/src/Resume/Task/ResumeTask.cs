/*
 * Request for one resume's detail. The id goes both into the path and into a parameter, next to
 * the font key and fixed format and font-type values.
 */
using System.Threading.Tasks;
using ZENLELIA.Windows.ServerApi;

namespace Renveto.IMUILib.Resume.Task
{
    class ResumeTask : QyImRestTask
    {
        public ResumeTask(string resumeId, string fontkey) : base("https://resume.recruit.example/", "/resumedetail/client/" + resumeId)
        {
            Param("resumeId", resumeId).Param("font-key", fontkey).Param("format","1").Param("font-type", "ttf");
        }
    }
}
