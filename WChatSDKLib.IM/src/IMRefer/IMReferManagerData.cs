/*
 * Database row for one stored refer: the raw refer JSON, the id and source it belongs to, and its
 * formatted time.
 */
using Renveto.ZPVIP.DB;
using SqlSugar;
namespace WChatSDKLib.IM.IMRefer
{

    [DBBaseTypeModel("id")]
    [SugarTable("ReferData")]
    class IMReferManagerData : DBBaseTypeModel
    {
        public string referContent { get; set; }

        [SugarColumn(IsPrimaryKey = true, IsIdentity = false)]
        public new string id { get; set; }
        public string source { get; set; }
        public string sourceTime { get; set; }
    }
}
