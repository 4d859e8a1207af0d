using System;
using System.IO;
using System.Runtime.InteropServices;
using Google.Protobuf;

namespace WChatCPPWarpLib.Bean
{
    public static class PBObjTools
    {
        /// <summary>
        /// Copies a native buffer; null when the pointer is null or the copy fails.
        /// </summary>
        public static byte[] GetBytesFromPtr(IntPtr ptr, int len)
        {
            if (ptr == IntPtr.Zero || len < 0)
            {
                return null;
            }

            try
            {
                var bytes = new byte[len];
                Marshal.Copy(ptr, bytes, 0, len);
                return bytes;
            }
            catch (Exception e)
            {
                Log.E(e.ToString(), nameof(PBObjTools));
                return null;
            }
        }

        /// <summary>
        /// The native side gets only a pointer, so the message goes length-delimited (varint size first).
        /// </summary>
        public static byte[] GetBuf(IMessage msg)
        {
            using var stream = new MemoryStream();
            msg.WriteDelimitedTo(stream);
            return stream.ToArray();
        }

        public static ByteString ToByteString(this string str)
        {
            return str == null ? ByteString.Empty : ByteString.CopyFromUtf8(str);
        }
    }
}
