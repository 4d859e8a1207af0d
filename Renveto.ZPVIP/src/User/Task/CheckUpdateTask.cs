/*
 * Packages the fixed version-check request as a reusable REST task. The base constructor gets the
 * endpoint and method name, and the constructor adds the fixed version, device-type and channel
 * parameters.
 */
using ZENLELIA.Windows.ServerApi;

namespace Renveto.ZPVIP.User.Task
{
    class CheckUpdateTask : ZenleliaRestTask
    {
        public CheckUpdateTask() : base("https://marketing.example/zenlelia/marketing/api/common", "vip.version")
        {
            Param("versionName", "1.3.1")
            .Param("versionCode", 13001)
            .Param("type", "android_phone")
            .Param("channelId", "web");
        }
    }
}
