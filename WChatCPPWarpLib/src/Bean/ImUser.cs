using Newtonsoft.Json;

namespace WChatCPPWarpLib.Bean
{
    /// <summary>
    /// IM用户: id与来源一起确定一个用户，设备id和附加信息不参与比较
    /// </summary>
    public class ImUser
    {
        public string Id { get; }
        public int Source { get; }
        public string DeviceId { get; }
        public string Info { get; }

        public ImUser(string id, int source) : this(id, source, null, null)
        {
        }

        public ImUser(string id, int source, string deviceId, string info)
        {
            Id = id;
            Source = source;
            DeviceId = deviceId;
            Info = info;
        }

        public bool CheckIdInvalid()
        {
            return string.IsNullOrEmpty(Id);
        }

        public ImUser Clone()
        {
            return new ImUser(Id, Source, DeviceId, Info);
        }

        public string ToStringSimple()
        {
            return $"{Id}_{Source}";
        }

        public override bool Equals(object obj)
        {
            return obj is ImUser user && Id == user.Id && Source == user.Source;
        }

        public override int GetHashCode()
        {
            return ((Id != null ? Id.GetHashCode() : 0) * 397) ^ Source;
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
