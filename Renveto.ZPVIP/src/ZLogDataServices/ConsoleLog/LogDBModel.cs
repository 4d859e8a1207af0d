/*
 * Maps a row of the SqlSugar table "log", with an auto-incrementing integer ID and a uid, file
 * name, date string and integer state.
 */
using SqlSugar;
using Renveto.ZPVIP.DB;

namespace Renveto.ZPVIP.ZLogDataServices.ConsoleLog {
    [DBBaseTypeModel("ID")]
    [SugarTable("log")]
    class LogDBModel : DBBaseTypeModel {
        [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
        public int ID { get; set; }
        public string uid { set; get; }
        public string fileName { set; get; }
        public string date { set; get; }
        public int state { set; get; }
    }
}
