/*
 * Defines the REST request for an IM token and the one-field class its response is read into. The
 * constructor sets the query parameters, including a ttl of 259200 (3 × 24 × 60 × 60).
 */
using ZENLELIA.Windows.ServerApi;

namespace Renveto.IMUILib.ImSdk.Tasks
{
    using WChatSDKLib.IM;
    using Renveto.ZPVIP.ServerApi;

    public class GetImTokenTask : QyDeskRestTask<RenvetoImToken>
    {
        private const string IM_PATH = "im/getimtoken";

        public GetImTokenTask() : base(IM_PATH)
        {
            Param("source", ImConstant.Source);
            Param("clientType", "pcexe_cat");
            // The device id is sent as appToken, and FetchImToken uses the same device id again
            // when it builds the auth info.
            Param("appToken", DeviceIdUtils.Instance.DeviceId);
            Param("ttl", 3 * 24 * 60 * 60);
        }
    }

    public class RenvetoImToken
    {
        public string token;
    }
}
