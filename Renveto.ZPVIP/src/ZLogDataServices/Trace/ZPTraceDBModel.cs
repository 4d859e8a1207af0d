using SqlSugar;
using Renveto.ZPVIP.DB;

namespace Renveto.ZPVIP.ZLogDataServices.Trace
{
    /// <summary>
    /// One trace event waiting for upload, with its upload state (0 pending, 1 uploading).
    /// </summary>
    [DBBaseTypeModel("ID")]
    [SugarTable("trace")]
    class ZPTraceDBModel : DBBaseTypeModel
    {
        [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
        public int ID { get; set; }
        public string uid { set; get; }
        public string JsonString { set; get; }
        public int state { set; get; }
    }
}
