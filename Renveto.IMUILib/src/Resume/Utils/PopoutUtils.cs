/*
 * Static handlers with a (sender, index) signature for resume popups. Each one records a Log.Trace
 * event and some also open a page through WebWindow.Show. Every action comes in an offline and an
 * H5 version. The two versions differ only in the source tag they log (NativeBuried or H5Buried)
 * and in which static id field they read. Code outside these handlers must assign rid or h5Rid
 * before a details handler runs; the fields are never cleared here, so a later confirm reuses the
 * last value.
 */
using Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.Web;

namespace Renveto.IMUILib.Resume.Utils
{
    internal class PopoutUtils
    {
        /// <summary> 一个标识ZLog记录来源的常量（离线版） </summary>
        public static string NativeBuried = "native";
        /// <summary> 一个标识ZLog记录来源的常量（在线版） </summary>
        public static string H5Buried = "h5";
        /// <summary> 视图 H5页弹窗中传来的rid </summary>
        public static string h5Rid = null;
        /// <summary> 视图 离线弹窗中传来的rid </summary>
        public static string rid = null;


        /// <summary>
        /// 离线版-添加通话号码相关弹窗
        /// </summary>
        /// <param name="index"></param>
        public static void AddCallingAccount(object sender, int index)
        {
            Log.Trace("resume_add_call_number_click", NativeBuried, null, null, null, null, null);
            WebWindow.Show("https://employer.recruit.example/resumeaddtel/");
        }

        /// <summary>
        /// 离线版-详情相关弹窗
        /// </summary>
        /// <param name="index"></param>
        public static void ToResumeDetails(object sender, int index)
        {
            // Index 0 opens the detail page only while rid is set; if rid is null, nothing is
            // logged or shown. Index 1 only logs a cancel, and any other index does nothing.
            if (index == 0 && rid != null)
            {
                Log.Trace("resume_keepon_confirm", NativeBuried, null, null, null, null, null);
                WebWindow.Show("https://resume.recruit.example/resumedetail/singles/" + rid);
            }
            if (index == 1) Log.Trace("resume_keepon_cancel", NativeBuried, null, null, null, null, null);
        }

        /// <summary>
        /// H5版-添加通话号码相关弹窗
        /// </summary>
        /// <param name="index"></param>
        public static void H5AddCallingAccount(object sender, int index)
        {
            Log.Trace("resume_add_call_number_click", H5Buried, null, null, null, null, null);
            WebWindow.Show("https://employer.recruit.example/resumeaddtel/");
        }

        /// <summary>
        /// H5版-详情相关弹窗
        /// </summary>
        /// <param name="index"></param>
        public static void H5ToResumeDetails(object sender, int index)
        {
            // Same index rules as ToResumeDetails, but this reads h5Rid and tags the log with
            // H5Buried.
            if (index == 0 && h5Rid != null)
            {
                Log.Trace("resume_keepon_confirm", H5Buried, null, null, null, null, null);
                WebWindow.Show("https://resume.recruit.example/resumedetail/singles/" + h5Rid);
            }
            if (index == 1) Log.Trace("resume_keepon_cancel", H5Buried, null, null, null, null, null);
        }
    }
}
