/*
 * Holds one chat message record as a protobuf message with 37 numbered fields of integer, enum and
 * byte-string type, and converts it to and from the protobuf wire format. Values come in through
 * the property setters, through MergeFrom(Msg), or through MergeFrom(CodedInputStream) as driven
 * by Parser. They go out through WriteTo, and CalculateSize predicts the exact byte count WriteTo
 * emits, so the two must change together. A field left at its default (0, the zero enum member, or
 * an empty ByteString) is skipped when writing, sizing, hashing and merging, so default and absent
 * look the same. Tags the reader has no case for are kept in _unknownFields and written back out,
 * so such data survives a read-write round trip.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace WChatCPPWarpLib.PBBean {

  #region Messages
  /// <summary>
  /// A sealed protobuf message type: each wire field has a number constant, a private backing
  /// field, and a property, and the IMessage members below serialise, parse, merge, compare and
  /// copy the whole set.
  /// </summary>
  public sealed class Msg : pb::IMessage<Msg> {
      /// <summary>
      /// Stays null until the reader meets a tag with no case. Every member that uses it checks for
      /// null first, and the copy, equality, hash, size, write and merge paths all carry it along.
      /// </summary>
      private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Each constant is the protobuf field number of the backing field below it. The wire tag is
    /// that number shifted left three bits plus a wire type, so LocalId (1) with varint type 0
    /// becomes tag 8, as seen in WriteTo and MergeFrom.
    /// </summary>
    public const int LocalIdFieldNumber = 1;
    private long localId_;
    public const int MsgIdFieldNumber = 2;
    private long msgId_;
    public const int LinkMsgIdFieldNumber = 3;
    private long linkMsgId_;
    public const int SendStatusFieldNumber = 4;
    /// <summary>
    /// Enum fields start at 0, which is the Unsend, Unread and Unplayed member respectively; that
    /// zero member is the value treated as unset everywhere below.
    /// </summary>
    private global::WChatCPPWarpLib.PBBean.Msg.Types.SendStatus sendStatus_ = 0;
    public const int ReadStatusFieldNumber = 5;
    private global::WChatCPPWarpLib.PBBean.Msg.Types.ReadStatus readStatus_ = 0;
    public const int PlayStatusFieldNumber = 6;
    private global::WChatCPPWarpLib.PBBean.Msg.Types.PlayStatus playStatus_ = 0;
    public const int NotifyMarkFieldNumber = 7;
    private int notifyMark_;
    public const int SenderIdFieldNumber = 8;
    /// <summary>
    /// Byte-string fields start as ByteString.Empty rather than null and their setters reject null,
    /// so later code reads .Length without a null check; an empty value counts as unset.
    /// </summary>
    private pb::ByteString senderId_ = pb::ByteString.Empty;
    public const int SenderDeviceIdFieldNumber = 9;
    private pb::ByteString senderDeviceId_ = pb::ByteString.Empty;
    public const int SenderOpenIdFieldNumber = 10;
    private pb::ByteString senderOpenId_ = pb::ByteString.Empty;
    public const int SenderSourceFieldNumber = 11;
    private int senderSource_;
    public const int SenderInfoFieldNumber = 12;
    private pb::ByteString senderInfo_ = pb::ByteString.Empty;
    public const int ToIdFieldNumber = 13;
    private pb::ByteString toId_ = pb::ByteString.Empty;
    public const int ToDeviceIdFieldNumber = 14;
    private pb::ByteString toDeviceId_ = pb::ByteString.Empty;
    public const int ToOpenIdFieldNumber = 15;
    private pb::ByteString toOpenId_ = pb::ByteString.Empty;
    /// <summary>
    /// ToSource is field 16, the first number whose tag no longer fits in one byte: 16 &lt;&lt; 3 =
    /// 128 needs two varint bytes, which is why its tag is written as 128, 1 and sized with 2.
    /// </summary>
    public const int ToSourceFieldNumber = 16;
    private int toSource_;
    public const int ToInfoFieldNumber = 17;
    private pb::ByteString toInfo_ = pb::ByteString.Empty;
    public const int MsgTypeFieldNumber = 18;
    private int msgType_;
    public const int UpdateTimeFieldNumber = 19;
    private long updateTime_;
    public const int IndexFieldNumber = 20;
    private long index_;
    public const int ContentTypeFieldNumber = 21;
    private pb::ByteString contentType_ = pb::ByteString.Empty;
    public const int ContentFieldNumber = 22;
    private pb::ByteString content_ = pb::ByteString.Empty;
    public const int ReferFieldNumber = 23;
    private pb::ByteString refer_ = pb::ByteString.Empty;
    /// <summary>
    /// These int fields are plain int32 values on the wire rather than bools; any nonzero number
    /// counts as set, so 1 and 2 are distinct to Equals and both get written.
    /// </summary>
    public const int ShouldCreateTalkFieldNumber = 24;
    private int shouldCreateTalk_;
    public const int IsDeletedFieldNumber = 25;
    private int isDeleted_;
    public const int IsTalkDeletedFieldNumber = 26;
    private int isTalkDeleted_;
    public const int TalkListHideFieldNumber = 27;
    private int talkListHide_;
    public const int UnreadCountHideFieldNumber = 28;
    private int unreadCountHide_;
    public const int TalkListOrderIgnoreFieldNumber = 29;
    private int talkListOrderIgnore_;
    /// <summary>
    /// Fields 30 onward also use two-byte tags; from field 32 the second tag byte becomes 2 instead
    /// of 1 because 32 &lt;&lt; 3 reaches 256.
    /// </summary>
    public const int MsgIndexFieldNumber = 30;
    private long msgIndex_;
    public const int ShowedCountFieldNumber = 31;
    private long showedCount_;
    public const int LastShowedMsgIdFieldNumber = 32;
    private long lastShowedMsgId_;
    public const int AtIndexFieldNumber = 33;
    private long atIndex_;
    public const int OtherShowedCountFieldNumber = 34;
    private long otherShowedCount_;
    public const int OtherLastShowedMsgIdFieldNumber = 35;
    private long otherLastShowedMsgId_;
    public const int CMsgIdFieldNumber = 36;
    private pb::ByteString cMsgId_ = pb::ByteString.Empty;
    public const int AtInfoFieldNumber = 37;
    private pb::ByteString atInfo_ = pb::ByteString.Empty;
    /// <summary>
    /// One shared parser for all callers; its factory supplies an empty Msg, which the parser then
    /// fills through MergeFrom(CodedInputStream).
    /// </summary>
    private static readonly pb::MessageParser<Msg> _parser = new pb::MessageParser<Msg>(() => new Msg());

    /// <summary>
    /// Entry point for decoding, for example Msg.Parser.ParseFrom(bytes); the result is a new
    /// message with every field absent from the input left at its default.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<Msg> Parser { get { return _parser; } }

    /// <summary>
    /// Reflection metadata is read from WchatMsgReflection.Descriptor at the fixed index 0, so this
    /// class depends on being the first message type listed there.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::WChatCPPWarpLib.PBBean.WchatMsgReflection.Descriptor.MessageTypes[0]; }
    }

    /// <summary>
    /// The explicit interface member forwards to the static descriptor so code holding only an
    /// IMessage sees the same metadata.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// All fields keep their initialisers: numbers 0, enums at their zero member, byte strings
    /// Empty, and no unknown fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Msg() {
    }

    /// <summary>
    /// Copies every field from other. ByteString values are immutable, so sharing those references
    /// cannot let one message change the other's bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Msg(Msg other) : this() {
      localId_ = other.localId_;
      msgId_ = other.msgId_;
      linkMsgId_ = other.linkMsgId_;
      sendStatus_ = other.sendStatus_;
      readStatus_ = other.readStatus_;
      playStatus_ = other.playStatus_;
      notifyMark_ = other.notifyMark_;
      senderId_ = other.senderId_;
      senderDeviceId_ = other.senderDeviceId_;
      senderOpenId_ = other.senderOpenId_;
      senderSource_ = other.senderSource_;
      senderInfo_ = other.senderInfo_;
      toId_ = other.toId_;
      toDeviceId_ = other.toDeviceId_;
      toOpenId_ = other.toOpenId_;
      toSource_ = other.toSource_;
      toInfo_ = other.toInfo_;
      msgType_ = other.msgType_;
      updateTime_ = other.updateTime_;
      index_ = other.index_;
      contentType_ = other.contentType_;
      content_ = other.content_;
      refer_ = other.refer_;
      shouldCreateTalk_ = other.shouldCreateTalk_;
      isDeleted_ = other.isDeleted_;
      isTalkDeleted_ = other.isTalkDeleted_;
      talkListHide_ = other.talkListHide_;
      unreadCountHide_ = other.unreadCountHide_;
      talkListOrderIgnore_ = other.talkListOrderIgnore_;
      msgIndex_ = other.msgIndex_;
      showedCount_ = other.showedCount_;
      lastShowedMsgId_ = other.lastShowedMsgId_;
      atIndex_ = other.atIndex_;
      otherShowedCount_ = other.otherShowedCount_;
      otherLastShowedMsgId_ = other.otherLastShowedMsgId_;
      cMsgId_ = other.cMsgId_;
      atInfo_ = other.atInfo_;
      // The unknown-field set goes through UnknownFieldSet.Clone instead of sharing other's
      // reference.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Builds a separate Msg through the copy constructor, so setting a property on the clone
    /// leaves this message unchanged.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Msg Clone() {
      return new Msg(this);
    }

    /// <summary>
    /// Numeric properties accept any value without checks; 0 is the unset value and is not written
    /// to the wire.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long LocalId {
      get { return localId_; }
      set {
        localId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long MsgId {
      get { return msgId_; }
      set {
        msgId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long LinkMsgId {
      get { return linkMsgId_; }
      set {
        linkMsgId_ = value;
      }
    }

    /// <summary>
    /// Any int cast to this enum is accepted, including numbers with no named member; such a value
    /// is written out as its raw number.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::WChatCPPWarpLib.PBBean.Msg.Types.SendStatus SendStatus {
      get { return sendStatus_; }
      set {
        sendStatus_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::WChatCPPWarpLib.PBBean.Msg.Types.ReadStatus ReadStatus {
      get { return readStatus_; }
      set {
        readStatus_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::WChatCPPWarpLib.PBBean.Msg.Types.PlayStatus PlayStatus {
      get { return playStatus_; }
      set {
        playStatus_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int NotifyMark {
      get { return notifyMark_; }
      set {
        notifyMark_ = value;
      }
    }

    /// <summary>
    /// ProtoPreconditions.CheckNotNull throws ArgumentNullException on null, keeping the non-null
    /// rule that hashing, writing, sizing and merging rely on when they read Length.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString SenderId {
      get { return senderId_; }
      set {
        senderId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString SenderDeviceId {
      get { return senderDeviceId_; }
      set {
        senderDeviceId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString SenderOpenId {
      get { return senderOpenId_; }
      set {
        senderOpenId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int SenderSource {
      get { return senderSource_; }
      set {
        senderSource_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString SenderInfo {
      get { return senderInfo_; }
      set {
        senderInfo_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString ToId {
      get { return toId_; }
      set {
        toId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString ToDeviceId {
      get { return toDeviceId_; }
      set {
        toDeviceId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString ToOpenId {
      get { return toOpenId_; }
      set {
        toOpenId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int ToSource {
      get { return toSource_; }
      set {
        toSource_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString ToInfo {
      get { return toInfo_; }
      set {
        toInfo_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>
    /// A plain int32 rather than an enum, so no set of allowed values is enforced here.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int MsgType {
      get { return msgType_; }
      set {
        msgType_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long UpdateTime {
      get { return updateTime_; }
      set {
        updateTime_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long Index {
      get { return index_; }
      set {
        index_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString ContentType {
      get { return contentType_; }
      set {
        contentType_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString Content {
      get { return content_; }
      set {
        content_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString Refer {
      get { return refer_; }
      set {
        refer_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int ShouldCreateTalk {
      get { return shouldCreateTalk_; }
      set {
        shouldCreateTalk_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int IsDeleted {
      get { return isDeleted_; }
      set {
        isDeleted_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int IsTalkDeleted {
      get { return isTalkDeleted_; }
      set {
        isTalkDeleted_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int TalkListHide {
      get { return talkListHide_; }
      set {
        talkListHide_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int UnreadCountHide {
      get { return unreadCountHide_; }
      set {
        unreadCountHide_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int TalkListOrderIgnore {
      get { return talkListOrderIgnore_; }
      set {
        talkListOrderIgnore_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long MsgIndex {
      get { return msgIndex_; }
      set {
        msgIndex_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long ShowedCount {
      get { return showedCount_; }
      set {
        showedCount_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long LastShowedMsgId {
      get { return lastShowedMsgId_; }
      set {
        lastShowedMsgId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long AtIndex {
      get { return atIndex_; }
      set {
        atIndex_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long OtherShowedCount {
      get { return otherShowedCount_; }
      set {
        otherShowedCount_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long OtherLastShowedMsgId {
      get { return otherLastShowedMsgId_; }
      set {
        otherLastShowedMsgId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString CMsgId {
      get { return cMsgId_; }
      set {
        cMsgId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>
    /// AtInfo is field 37, the highest number in this message; its tag 298 is the only one handled
    /// by the reader's final else branch.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString AtInfo {
      get { return atInfo_; }
      set {
        atInfo_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>
    /// Routes through the typed overload; an argument that is not a Msg becomes null via as and so
    /// compares unequal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as Msg);
    }

    /// <summary>
    /// Compares field by field in declaration order and returns false at the first difference;
    /// ByteString's != compares contents, not references.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(Msg other) {
      // Null is never equal, and the same reference returns true without comparing any fields.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (LocalId != other.LocalId) return false;
      if (MsgId != other.MsgId) return false;
      if (LinkMsgId != other.LinkMsgId) return false;
      if (SendStatus != other.SendStatus) return false;
      if (ReadStatus != other.ReadStatus) return false;
      if (PlayStatus != other.PlayStatus) return false;
      if (NotifyMark != other.NotifyMark) return false;
      if (SenderId != other.SenderId) return false;
      if (SenderDeviceId != other.SenderDeviceId) return false;
      if (SenderOpenId != other.SenderOpenId) return false;
      if (SenderSource != other.SenderSource) return false;
      if (SenderInfo != other.SenderInfo) return false;
      if (ToId != other.ToId) return false;
      if (ToDeviceId != other.ToDeviceId) return false;
      if (ToOpenId != other.ToOpenId) return false;
      if (ToSource != other.ToSource) return false;
      if (ToInfo != other.ToInfo) return false;
      if (MsgType != other.MsgType) return false;
      if (UpdateTime != other.UpdateTime) return false;
      if (Index != other.Index) return false;
      if (ContentType != other.ContentType) return false;
      if (Content != other.Content) return false;
      if (Refer != other.Refer) return false;
      if (ShouldCreateTalk != other.ShouldCreateTalk) return false;
      if (IsDeleted != other.IsDeleted) return false;
      if (IsTalkDeleted != other.IsTalkDeleted) return false;
      if (TalkListHide != other.TalkListHide) return false;
      if (UnreadCountHide != other.UnreadCountHide) return false;
      if (TalkListOrderIgnore != other.TalkListOrderIgnore) return false;
      if (MsgIndex != other.MsgIndex) return false;
      if (ShowedCount != other.ShowedCount) return false;
      if (LastShowedMsgId != other.LastShowedMsgId) return false;
      if (AtIndex != other.AtIndex) return false;
      if (OtherShowedCount != other.OtherShowedCount) return false;
      if (OtherLastShowedMsgId != other.OtherLastShowedMsgId) return false;
      if (CMsgId != other.CMsgId) return false;
      if (AtInfo != other.AtInfo) return false;
      // Unknown fields take part in equality, so two messages with identical properties but
      // different unrecognised data are unequal; static object.Equals treats two nulls as equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in the hash of each non-default field, so a fresh Msg hashes to 1. With
    /// only LocalId = 5 set, the result is 1 ^ 5 = 4.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (LocalId != 0L) hash ^= LocalId.GetHashCode();
      if (MsgId != 0L) hash ^= MsgId.GetHashCode();
      if (LinkMsgId != 0L) hash ^= LinkMsgId.GetHashCode();
      // Enums are tested against their zero member, the same default test that WriteTo and
      // MergeFrom use, so hash and equality agree on what counts as set.
      if (SendStatus != global::WChatCPPWarpLib.PBBean.Msg.Types.SendStatus.Unsend) hash ^= SendStatus.GetHashCode();
      if (ReadStatus != global::WChatCPPWarpLib.PBBean.Msg.Types.ReadStatus.Unread) hash ^= ReadStatus.GetHashCode();
      if (PlayStatus != global::WChatCPPWarpLib.PBBean.Msg.Types.PlayStatus.Unplayed) hash ^= PlayStatus.GetHashCode();
      if (NotifyMark != 0) hash ^= NotifyMark.GetHashCode();
      // An empty byte string is treated as unset, so an explicitly assigned empty ByteString
      // hashes the same as one never assigned.
      if (SenderId.Length != 0) hash ^= SenderId.GetHashCode();
      if (SenderDeviceId.Length != 0) hash ^= SenderDeviceId.GetHashCode();
      if (SenderOpenId.Length != 0) hash ^= SenderOpenId.GetHashCode();
      if (SenderSource != 0) hash ^= SenderSource.GetHashCode();
      if (SenderInfo.Length != 0) hash ^= SenderInfo.GetHashCode();
      if (ToId.Length != 0) hash ^= ToId.GetHashCode();
      if (ToDeviceId.Length != 0) hash ^= ToDeviceId.GetHashCode();
      if (ToOpenId.Length != 0) hash ^= ToOpenId.GetHashCode();
      if (ToSource != 0) hash ^= ToSource.GetHashCode();
      if (ToInfo.Length != 0) hash ^= ToInfo.GetHashCode();
      if (MsgType != 0) hash ^= MsgType.GetHashCode();
      if (UpdateTime != 0L) hash ^= UpdateTime.GetHashCode();
      if (Index != 0L) hash ^= Index.GetHashCode();
      if (ContentType.Length != 0) hash ^= ContentType.GetHashCode();
      if (Content.Length != 0) hash ^= Content.GetHashCode();
      if (Refer.Length != 0) hash ^= Refer.GetHashCode();
      if (ShouldCreateTalk != 0) hash ^= ShouldCreateTalk.GetHashCode();
      if (IsDeleted != 0) hash ^= IsDeleted.GetHashCode();
      if (IsTalkDeleted != 0) hash ^= IsTalkDeleted.GetHashCode();
      if (TalkListHide != 0) hash ^= TalkListHide.GetHashCode();
      if (UnreadCountHide != 0) hash ^= UnreadCountHide.GetHashCode();
      if (TalkListOrderIgnore != 0) hash ^= TalkListOrderIgnore.GetHashCode();
      if (MsgIndex != 0L) hash ^= MsgIndex.GetHashCode();
      if (ShowedCount != 0L) hash ^= ShowedCount.GetHashCode();
      if (LastShowedMsgId != 0L) hash ^= LastShowedMsgId.GetHashCode();
      if (AtIndex != 0L) hash ^= AtIndex.GetHashCode();
      if (OtherShowedCount != 0L) hash ^= OtherShowedCount.GetHashCode();
      if (OtherLastShowedMsgId != 0L) hash ^= OtherLastShowedMsgId.GetHashCode();
      if (CMsgId.Length != 0) hash ^= CMsgId.GetHashCode();
      if (AtInfo.Length != 0) hash ^= AtInfo.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// Returns the JSON form produced by JsonFormatter's diagnostic helper, meant for logs and
    /// debugging output.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Writes each non-default field in ascending field-number order as a tag followed by its
    /// value, then appends retained unknown fields. Any change here must be mirrored in
    /// CalculateSize, which predicts this exact byte count.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (LocalId != 0L) {
        // Tag 8 is field 1 with wire type 0 (varint): (1 << 3) | 0.
        output.WriteRawTag(8);
        output.WriteInt64(LocalId);
      }
      if (MsgId != 0L) {
        output.WriteRawTag(16);
        output.WriteInt64(MsgId);
      }
      if (LinkMsgId != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(LinkMsgId);
      }
      // Enum fields skip their zero member just as numeric fields skip 0.
      if (SendStatus != global::WChatCPPWarpLib.PBBean.Msg.Types.SendStatus.Unsend) {
        output.WriteRawTag(32);
        // The enum goes out as its underlying int, encoded as a varint.
        output.WriteEnum((int) SendStatus);
      }
      if (ReadStatus != global::WChatCPPWarpLib.PBBean.Msg.Types.ReadStatus.Unread) {
        output.WriteRawTag(40);
        output.WriteEnum((int) ReadStatus);
      }
      if (PlayStatus != global::WChatCPPWarpLib.PBBean.Msg.Types.PlayStatus.Unplayed) {
        output.WriteRawTag(48);
        output.WriteEnum((int) PlayStatus);
      }
      if (NotifyMark != 0) {
        output.WriteRawTag(56);
        output.WriteInt32(NotifyMark);
      }
      if (SenderId.Length != 0) {
        // Tag 66 is field 8 with wire type 2 (length-delimited): (8 << 3) | 2. WriteBytes emits
        // the length first, then the raw bytes.
        output.WriteRawTag(66);
        output.WriteBytes(SenderId);
      }
      if (SenderDeviceId.Length != 0) {
        output.WriteRawTag(74);
        output.WriteBytes(SenderDeviceId);
      }
      if (SenderOpenId.Length != 0) {
        output.WriteRawTag(82);
        output.WriteBytes(SenderOpenId);
      }
      if (SenderSource != 0) {
        output.WriteRawTag(88);
        output.WriteInt32(SenderSource);
      }
      if (SenderInfo.Length != 0) {
        output.WriteRawTag(98);
        output.WriteBytes(SenderInfo);
      }
      if (ToId.Length != 0) {
        output.WriteRawTag(106);
        output.WriteBytes(ToId);
      }
      if (ToDeviceId.Length != 0) {
        output.WriteRawTag(114);
        output.WriteBytes(ToDeviceId);
      }
      if (ToOpenId.Length != 0) {
        output.WriteRawTag(122);
        output.WriteBytes(ToOpenId);
      }
      if (ToSource != 0) {
        // Field 16 as a varint: 16 << 3 = 128, which takes two varint bytes, 0x80 then 0x01, hence
        // the pair 128, 1.
        output.WriteRawTag(128, 1);
        output.WriteInt32(ToSource);
      }
      if (ToInfo.Length != 0) {
        output.WriteRawTag(138, 1);
        output.WriteBytes(ToInfo);
      }
      if (MsgType != 0) {
        output.WriteRawTag(144, 1);
        output.WriteInt32(MsgType);
      }
      if (UpdateTime != 0L) {
        output.WriteRawTag(152, 1);
        output.WriteInt64(UpdateTime);
      }
      if (Index != 0L) {
        output.WriteRawTag(160, 1);
        output.WriteInt64(Index);
      }
      if (ContentType.Length != 0) {
        output.WriteRawTag(170, 1);
        output.WriteBytes(ContentType);
      }
      if (Content.Length != 0) {
        output.WriteRawTag(178, 1);
        output.WriteBytes(Content);
      }
      if (Refer.Length != 0) {
        output.WriteRawTag(186, 1);
        output.WriteBytes(Refer);
      }
      if (ShouldCreateTalk != 0) {
        output.WriteRawTag(192, 1);
        output.WriteInt32(ShouldCreateTalk);
      }
      if (IsDeleted != 0) {
        output.WriteRawTag(200, 1);
        output.WriteInt32(IsDeleted);
      }
      if (IsTalkDeleted != 0) {
        output.WriteRawTag(208, 1);
        output.WriteInt32(IsTalkDeleted);
      }
      if (TalkListHide != 0) {
        output.WriteRawTag(216, 1);
        output.WriteInt32(TalkListHide);
      }
      if (UnreadCountHide != 0) {
        output.WriteRawTag(224, 1);
        output.WriteInt32(UnreadCountHide);
      }
      if (TalkListOrderIgnore != 0) {
        output.WriteRawTag(232, 1);
        output.WriteInt32(TalkListOrderIgnore);
      }
      if (MsgIndex != 0L) {
        output.WriteRawTag(240, 1);
        output.WriteInt64(MsgIndex);
      }
      if (ShowedCount != 0L) {
        output.WriteRawTag(248, 1);
        output.WriteInt64(ShowedCount);
      }
      if (LastShowedMsgId != 0L) {
        // Field 32 as a varint: 32 << 3 = 256, encoded as 0x80 0x02, so 128, 2.
        output.WriteRawTag(128, 2);
        output.WriteInt64(LastShowedMsgId);
      }
      if (AtIndex != 0L) {
        output.WriteRawTag(136, 2);
        output.WriteInt64(AtIndex);
      }
      if (OtherShowedCount != 0L) {
        output.WriteRawTag(144, 2);
        output.WriteInt64(OtherShowedCount);
      }
      if (OtherLastShowedMsgId != 0L) {
        output.WriteRawTag(152, 2);
        output.WriteInt64(OtherLastShowedMsgId);
      }
      if (CMsgId.Length != 0) {
        output.WriteRawTag(162, 2);
        output.WriteBytes(CMsgId);
      }
      if (AtInfo.Length != 0) {
        // Field 37 as bytes: (37 << 3) | 2 = 298. The low seven bits give 42, plus the
        // continuation bit gives 170, and 298 >> 7 = 2.
        output.WriteRawTag(170, 2);
        output.WriteBytes(AtInfo);
      }
      // Unknown fields go last, after all known fields, in the form they were read.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    /// <summary>
    /// Adds tag length plus value length for each field WriteTo would write, using the same default
    /// checks. Tags for fields 1 to 15 take one byte and for fields 16 to 37 two bytes, which is
    /// where the 1 and 2 constants come from.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (LocalId != 0L) {
        // ComputeInt64Size gives the varint length: 300 takes 2 bytes, so LocalId = 300 adds 1 + 2
        // = 3. A negative long always takes 10 bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(LocalId);
      }
      if (MsgId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(MsgId);
      }
      if (LinkMsgId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(LinkMsgId);
      }
      if (SendStatus != global::WChatCPPWarpLib.PBBean.Msg.Types.SendStatus.Unsend) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) SendStatus);
      }
      if (ReadStatus != global::WChatCPPWarpLib.PBBean.Msg.Types.ReadStatus.Unread) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ReadStatus);
      }
      if (PlayStatus != global::WChatCPPWarpLib.PBBean.Msg.Types.PlayStatus.Unplayed) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) PlayStatus);
      }
      if (NotifyMark != 0) {
        // Int32 values are sign-extended on the wire, so a negative NotifyMark costs 10 value
        // bytes rather than 5.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(NotifyMark);
      }
      if (SenderId.Length != 0) {
        // ComputeBytesSize includes the length prefix: a 3-byte SenderId adds 1 for the tag, 1 for
        // the length and 3 for the data, giving 5.
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(SenderId);
      }
      if (SenderDeviceId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(SenderDeviceId);
      }
      if (SenderOpenId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(SenderOpenId);
      }
      if (SenderSource != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(SenderSource);
      }
      if (SenderInfo.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(SenderInfo);
      }
      if (ToId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(ToId);
      }
      if (ToDeviceId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(ToDeviceId);
      }
      if (ToOpenId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(ToOpenId);
      }
      if (ToSource != 0) {
        // From field 16 on, the tag costs two bytes, matching the two-byte WriteRawTag calls in
        // WriteTo.
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(ToSource);
      }
      if (ToInfo.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeBytesSize(ToInfo);
      }
      if (MsgType != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(MsgType);
      }
      if (UpdateTime != 0L) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(UpdateTime);
      }
      if (Index != 0L) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(Index);
      }
      if (ContentType.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeBytesSize(ContentType);
      }
      if (Content.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeBytesSize(Content);
      }
      if (Refer.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeBytesSize(Refer);
      }
      if (ShouldCreateTalk != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(ShouldCreateTalk);
      }
      if (IsDeleted != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(IsDeleted);
      }
      if (IsTalkDeleted != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(IsTalkDeleted);
      }
      if (TalkListHide != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(TalkListHide);
      }
      if (UnreadCountHide != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(UnreadCountHide);
      }
      if (TalkListOrderIgnore != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(TalkListOrderIgnore);
      }
      if (MsgIndex != 0L) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(MsgIndex);
      }
      if (ShowedCount != 0L) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(ShowedCount);
      }
      if (LastShowedMsgId != 0L) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(LastShowedMsgId);
      }
      if (AtIndex != 0L) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(AtIndex);
      }
      if (OtherShowedCount != 0L) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(OtherShowedCount);
      }
      if (OtherLastShowedMsgId != 0L) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(OtherLastShowedMsgId);
      }
      if (CMsgId.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeBytesSize(CMsgId);
      }
      if (AtInfo.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeBytesSize(AtInfo);
      }
      // The retained unknown fields report their own encoded size, matching what WriteTo appends.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Overlays other onto this message. Each field that is non-default in other replaces the value
    /// here, and each default field in other leaves this value alone, so a merge can never reset a
    /// field to 0 or empty. A null other is ignored.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Msg other) {
      if (other == null) {
        return;
      }
      if (other.LocalId != 0L) {
        LocalId = other.LocalId;
      }
      if (other.MsgId != 0L) {
        MsgId = other.MsgId;
      }
      if (other.LinkMsgId != 0L) {
        LinkMsgId = other.LinkMsgId;
      }
      if (other.SendStatus != global::WChatCPPWarpLib.PBBean.Msg.Types.SendStatus.Unsend) {
        SendStatus = other.SendStatus;
      }
      if (other.ReadStatus != global::WChatCPPWarpLib.PBBean.Msg.Types.ReadStatus.Unread) {
        ReadStatus = other.ReadStatus;
      }
      if (other.PlayStatus != global::WChatCPPWarpLib.PBBean.Msg.Types.PlayStatus.Unplayed) {
        PlayStatus = other.PlayStatus;
      }
      if (other.NotifyMark != 0) {
        NotifyMark = other.NotifyMark;
      }
      // Assigning through the property reruns the null check, though other's ByteString is already
      // non-null by the same rule.
      if (other.SenderId.Length != 0) {
        SenderId = other.SenderId;
      }
      if (other.SenderDeviceId.Length != 0) {
        SenderDeviceId = other.SenderDeviceId;
      }
      if (other.SenderOpenId.Length != 0) {
        SenderOpenId = other.SenderOpenId;
      }
      if (other.SenderSource != 0) {
        SenderSource = other.SenderSource;
      }
      if (other.SenderInfo.Length != 0) {
        SenderInfo = other.SenderInfo;
      }
      if (other.ToId.Length != 0) {
        ToId = other.ToId;
      }
      if (other.ToDeviceId.Length != 0) {
        ToDeviceId = other.ToDeviceId;
      }
      if (other.ToOpenId.Length != 0) {
        ToOpenId = other.ToOpenId;
      }
      if (other.ToSource != 0) {
        ToSource = other.ToSource;
      }
      if (other.ToInfo.Length != 0) {
        ToInfo = other.ToInfo;
      }
      if (other.MsgType != 0) {
        MsgType = other.MsgType;
      }
      if (other.UpdateTime != 0L) {
        UpdateTime = other.UpdateTime;
      }
      if (other.Index != 0L) {
        Index = other.Index;
      }
      if (other.ContentType.Length != 0) {
        ContentType = other.ContentType;
      }
      if (other.Content.Length != 0) {
        Content = other.Content;
      }
      if (other.Refer.Length != 0) {
        Refer = other.Refer;
      }
      if (other.ShouldCreateTalk != 0) {
        ShouldCreateTalk = other.ShouldCreateTalk;
      }
      if (other.IsDeleted != 0) {
        IsDeleted = other.IsDeleted;
      }
      if (other.IsTalkDeleted != 0) {
        IsTalkDeleted = other.IsTalkDeleted;
      }
      if (other.TalkListHide != 0) {
        TalkListHide = other.TalkListHide;
      }
      if (other.UnreadCountHide != 0) {
        UnreadCountHide = other.UnreadCountHide;
      }
      if (other.TalkListOrderIgnore != 0) {
        TalkListOrderIgnore = other.TalkListOrderIgnore;
      }
      if (other.MsgIndex != 0L) {
        MsgIndex = other.MsgIndex;
      }
      if (other.ShowedCount != 0L) {
        ShowedCount = other.ShowedCount;
      }
      if (other.LastShowedMsgId != 0L) {
        LastShowedMsgId = other.LastShowedMsgId;
      }
      if (other.AtIndex != 0L) {
        AtIndex = other.AtIndex;
      }
      if (other.OtherShowedCount != 0L) {
        OtherShowedCount = other.OtherShowedCount;
      }
      if (other.OtherLastShowedMsgId != 0L) {
        OtherLastShowedMsgId = other.OtherLastShowedMsgId;
      }
      if (other.CMsgId.Length != 0) {
        CMsgId = other.CMsgId;
      }
      if (other.AtInfo.Length != 0) {
        AtInfo = other.AtInfo;
      }
      // Unknown fields from both sides are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0 at the end of the input, and assigns each recognised
    /// field through its property. A field that appears twice keeps its last value, and fields
    /// absent from the input keep whatever this message already held.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        // Tags are first split into ranges so each is compared with fewer constants; below 152
        // lies fields 1 through 18, tags 8 to 144.
        if(tag < 152) {
          if (tag == 8) {
            LocalId = input.ReadInt64();
            continue;
          }
          if (tag == 16) {
            MsgId = input.ReadInt64();
            continue;
          }
          if (tag == 24) {
            LinkMsgId = input.ReadInt64();
            continue;
          }
          if (tag == 32) {
            // The raw number is cast without a range check, so an unnamed value such as 9 is kept
            // as (SendStatus)9 and written back unchanged.
            SendStatus = (global::WChatCPPWarpLib.PBBean.Msg.Types.SendStatus) input.ReadEnum();
            continue;
          }
          if (tag == 40) {
            ReadStatus = (global::WChatCPPWarpLib.PBBean.Msg.Types.ReadStatus) input.ReadEnum();
            continue;
          }
          if (tag == 48) {
            PlayStatus = (global::WChatCPPWarpLib.PBBean.Msg.Types.PlayStatus) input.ReadEnum();
            continue;
          }
          if (tag == 56) {
            NotifyMark = input.ReadInt32();
            continue;
          }
          if (tag == 66) {
            // A zero-length payload yields an empty ByteString, which is indistinguishable from
            // the field never having been present.
            SenderId = input.ReadBytes();
            continue;
          }
          if (tag == 74) {
            SenderDeviceId = input.ReadBytes();
            continue;
          }
          if (tag == 82) {
            SenderOpenId = input.ReadBytes();
            continue;
          }
          if (tag == 88) {
            SenderSource = input.ReadInt32();
            continue;
          }
          if (tag == 98) {
            SenderInfo = input.ReadBytes();
            continue;
          }
          if (tag == 106) {
            ToId = input.ReadBytes();
            continue;
          }
          if (tag == 114) {
            ToDeviceId = input.ReadBytes();
            continue;
          }
          if (tag == 122) {
            ToOpenId = input.ReadBytes();
            continue;
          }
          // ReadTag returns the decoded varint, so the two bytes 128, 1 written for ToSource
          // arrive here as the single value 128.
          if (tag == 128) {
            ToSource = input.ReadInt32();
            continue;
          }
          if (tag == 138) {
            ToInfo = input.ReadBytes();
            continue;
          }
          if (tag == 144) {
            MsgType = input.ReadInt32();
            continue;
          }
        } else if(tag < 240) {
          // This range, tags 152 to 239, holds fields 19 through 29.
          if (tag == 152) {
            UpdateTime = input.ReadInt64();
            continue;
          }
          if (tag == 160) {
            Index = input.ReadInt64();
            continue;
          }
          if (tag == 170) {
            ContentType = input.ReadBytes();
            continue;
          }
          if (tag == 178) {
            Content = input.ReadBytes();
            continue;
          }
          if (tag == 186) {
            Refer = input.ReadBytes();
            continue;
          }
          if (tag == 192) {
            ShouldCreateTalk = input.ReadInt32();
            continue;
          }
          if (tag == 200) {
            IsDeleted = input.ReadInt32();
            continue;
          }
          if (tag == 208) {
            IsTalkDeleted = input.ReadInt32();
            continue;
          }
          if (tag == 216) {
            TalkListHide = input.ReadInt32();
            continue;
          }
          if (tag == 224) {
            UnreadCountHide = input.ReadInt32();
            continue;
          }
          if (tag == 232) {
            TalkListOrderIgnore = input.ReadInt32();
            continue;
          }
        } else if(tag <= 290) {
          // Tags 240 to 290 hold fields 30 through 36; 256 is field 32 as a varint and 290 is
          // field 36 as length-delimited bytes.
          if (tag == 240) {
            MsgIndex = input.ReadInt64();
            continue;
          }
          if (tag == 248) {
            ShowedCount = input.ReadInt64();
            continue;
          }
          if (tag == 256) {
            LastShowedMsgId = input.ReadInt64();
            continue;
          }
          if (tag == 264) {
            AtIndex = input.ReadInt64();
            continue;
          }
          if (tag == 272) {
            OtherShowedCount = input.ReadInt64();
            continue;
          }
          if (tag == 280) {
            OtherLastShowedMsgId = input.ReadInt64();
            continue;
          }
          if (tag == 290) {
            CMsgId = input.ReadBytes();
            continue;
          }
        } else {
          // Above 290, only 298, field 37 AtInfo, is matched; every other large tag falls through.
          if (tag == 298) {
            AtInfo = input.ReadBytes();
            continue;
          }
        }
        // Reached by every tag with no case, including a known field number arriving with a
        // different wire type, such as field 1 as tag 10. The field is stored in _unknownFields
        // and written back by WriteTo.
        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
      }
    }

    #region Nested types
    /// <summary>
    /// Holds the three enums used by SendStatus, ReadStatus and PlayStatus. OriginalName records
    /// each member's schema name, which reflection and JSON formatting use instead of the C# name.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static class Types {
      /// <summary>
      /// Unsend (0) is the default and is never written. Max (6) is an ordinary member and
      /// round-trips like any other value.
      /// </summary>
      public enum SendStatus {
        [pbr::OriginalName("UNSEND")] Unsend = 0,
        [pbr::OriginalName("SENDING")] Sending = 1,
        [pbr::OriginalName("SEND_FAILED")] SendFailed = 2,
        [pbr::OriginalName("SENT")] Sent = 3,
        [pbr::OriginalName("FAKE_MSG")] FakeMsg = 4,
        [pbr::OriginalName("CLIENT_ONLY")] ClientOnly = 5,
        [pbr::OriginalName("SEND_STATUS_MAX")] Max = 6,
      }
      /// <summary>
      /// Unread (0) is the unset default, so of the two named values only Read ever appears on the
      /// wire.
      /// </summary>
      public enum ReadStatus {
        [pbr::OriginalName("UNREAD")] Unread = 0,
        [pbr::OriginalName("READ")] Read = 1,
      }
      /// <summary>
      /// Same two-state pattern: Unplayed (0) is the default and is skipped, and only Played is
      /// written.
      /// </summary>
      public enum PlayStatus {
        [pbr::OriginalName("UNPLAYED")] Unplayed = 0,
        [pbr::OriginalName("PLAYED")] Played = 1,
      }
    }
    #endregion
  }

  #endregion
}
