namespace WChatSDKLib.IM {
    /// <summary>
    /// 联系人备注: 备注名和业务方的备注JSON
    /// </summary>
    public class ImRemark {
        public string RemarkName { get; set; }

        public string RemarkJson { get; set; }

        public string ToJsonStr() {
            return RemarkJson ?? "";
        }
    }
}
