/*
 * Prism pub/sub event whose payload tells subscribers whether to show a resume, whether one
 * exists, its masked id and a sex flag.
 */
using Prism.Events;

namespace Renveto.IMUILib.Resume.Events
{
    public class RefreshResumeEvent : PubSubEvent<RefreshResumeArgs>
    {

    }

    public class RefreshResumeArgs
    {
        public bool show = false;
        public bool hasResume = false;
        public string confusedResumeId;
        //简历脱敏信息 0是女 1是男
        public int sex;
    }

}
