/*
 * Builds a request to a fixed address and path, sending the given id as grayconfigid, or an empty
 * string when the id is null.
 */
using ZENLELIA.Windows.ServerApi;

namespace Renveto.ZPVIP.AutoUpdate
{
    public class GrayconfigTask : QyImRestTask
    {
        public GrayconfigTask(string grayconfigid)
            : base("https://qydesk.example", "/update/recordupdate")
        {
            Param("grayconfigid", grayconfigid ?? "");
        }
    }
}
