/*
 * Defines the shape of the update server's response and the request that asks for it. The request
 * sends the running app version, or an empty string if there is none.
 */
using ZENLELIA.Windows.ServerApi;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.AutoUpdate
{
    public class UpdateModel
    {
        public string updateinfo { get; set; }
        public string md5 { get; set; }
        public bool needupdate { get; set; }
        public bool forceupdate { get; set; }
        public string updateversion { get; set; }
        public string grayconfigid { get; set; }
        /// <summary>
        /// ConfigUpdateInfo treats "1" and "2" alike as exe, and everything else as zip.
        /// </summary>
        public string updatetype { get; set; }  ///1是exe覆盖包 2.是pll覆盖包  3.zip增量包
        public string updateurl { get; set; }

    }

    public class UpdateTask : QyImRestTask<UpdateModel>
    {
        public UpdateTask() : base("https://update-server.example", "/update/getupdateconf")
        {
            string version = Renveto.ZPVIP.Utils.Utils.GetAppVersion() ?? "";
            // The server decides needupdate and forceupdate from this version.
            Param("version", version);
        }
    }
}
