/*
 * Builds the protobuf file descriptor for the draft message and exposes it through Descriptor. The
 * static constructor decodes an embedded serialized descriptor once and binds it to the DraftInfo
 * type, so the descriptor is ready before any reflection over that type.
 */
using System;
using Google.Protobuf.Reflection;
using pbr = global::Google.Protobuf.Reflection;

namespace WChatCPPWarpLib.PBDemo;

/// <summary>Holder for reflection information generated from draftInfo.proto</summary>
public static partial class DraftInfoReflection {

  #region Descriptor
  /// <summary>File descriptor for draftInfo.proto</summary>
  public static pbr::FileDescriptor Descriptor {
    get { return descriptor; }
  }
  private static pbr::FileDescriptor descriptor;

  static DraftInfoReflection() {
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
      "Cg9kcmFmdEluZm8ucHJvdG8SB3djaGF0UEIiTwoJRHJhZnRJbmZvEg0KBXRv",
      "X2lkGAEgASgMEhEKCXRvX3NvdXJjZRgCIAEoBRIRCgl0YWxrX3R5cGUYAyAB",
      "KAUSDQoFZHJhZnQYBCABKAxCGaoCFldDaGF0Q1BQV2FycExpYi5QQkRlbW9i",
      "BnByb3RvMw=="));
    // The empty dependency array means this descriptor imports no other files. The four property
    // names are matched to the message's fields by position, so they must follow the field order.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { },
        new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::WChatCPPWarpLib.PBDemo.DraftInfo), global::WChatCPPWarpLib.PBDemo.DraftInfo.Parser, new[]{ "ToId", "ToSource", "TalkType", "Draft" }, null, null, null, null)
        }));
  }
  #endregion

}
