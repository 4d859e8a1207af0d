/*
 * Builds the request that sets a numeric tag on the user given by cUserId; the integer result in
 * the response is treated as success when it equals 1.
 */
using ZENLELIA.Windows.ServerApi;

namespace Renveto.IMUILib.Chat.Data.Tag.Task
{
    public class UserTagSetTask: QyImRestTask<UserTagBean>
    {
        public UserTagSetTask(string cUserId, int tag) 
            : base (ZPTagConfig.TAG_URL, "im/updateTag")
        {
            Param("cUserId", cUserId).Param("tag", tag);
        }
    }

    public class UserTagBean
    {
        public int result { get; set; }
    }
}
