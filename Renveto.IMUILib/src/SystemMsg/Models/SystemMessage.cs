using Renveto.ZPVIP.DB;
using SqlSugar;

namespace Renveto.IMUILib.SystemMsg.Models
{
    /// <summary>
    /// 系统消息, one row of the table SystemMessage. N* fields are the notice, D* the detail;
    /// UnRead stays true until the message is read.
    /// </summary>
    [DBBaseTypeModel("Id")]
    [SugarTable("SystemMessage")]
    public class SystemMessage : DBBaseTypeModel
    {
        [SugarColumn(IsPrimaryKey = true, IsIdentity = false)]
        public string Id { get; set; }
        public long Time { get; set; }
        public string Title { get; set; }
        public int Type { get; set; }
        public string Extends { get; set; }
        public string MsgDesc { get; set; }
        public bool BStore { get; set; }
        public bool EnforceRemind { get; set; }
        public string NTitle { get; set; }
        public string NSubTitle { get; set; }
        public string NRouter { get; set; }
        public string NIcon { get; set; }
        public string NDesc { get; set; }
        public bool NSound { get; set; }
        public bool DShowButton { get; set; }
        public string DRouter { get; set; }
        public string DTitle { get; set; }
        public string DContent { get; set; }
        public string DH5 { get; set; }
        public string DImg { get; set; }
        public string DButtonText { get; set; }
        public string Biz { get; set; }
        public bool UnRead { get; set; } = true;
    }
}
