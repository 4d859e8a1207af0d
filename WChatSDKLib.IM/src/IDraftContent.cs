/*
 * Draft content extends display description with JSON string round-tripping and an emptiness
 * check.
 */
namespace WChatSDKLib.IM {
    public interface IDisplayDesc {
        string DisplayDesc();
    }

    public interface IDraftContent : IDisplayDesc {
        void FromJsonStr(string json);
        string ToJsonStr();
        bool IsEmpty();
    }
}
