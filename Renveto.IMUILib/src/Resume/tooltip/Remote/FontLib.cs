/*
 * Downloads the font library and stores it in two local folders. GetData fetches a JSON
 * description and checks that its key is a plain file name. It then decodes the Base64 content
 * into key.ttf in the tooltip folder, records that path on the FontBean, and copies the file to
 * the resume folder. DownloadFontLibFile instead streams a font from a given URL into a save path
 * and copies it to a second path. Both methods, and Init, which deletes the whole font folder,
 * take one static lock, so these three never run at the same time.
 */
using Renveto.IMUILib.Resume.Utils;
using Newtonsoft.Json;
using Renveto.ZPVIP.Protocol.ZLog;
using System;
using System.IO;
using System.Net;

namespace Renveto.IMUILib.Resume.tooltip.Remote
{
    public class FontLib
    {
        private static string TAG = "FontLib";

        private static readonly object syncLocker = new object();
        /// <summary>
        /// Result callbacks for the asynchronous DownloadFontLib. Both are invoked on the pool
        /// thread that did the work, not on the caller's thread.
        /// </summary>
        public interface LoadFontLibDataCallback
        {
            void OnFontBeanLoaded(FontBean fontBean);

            void OnDataNotAvailable(int status, string errorMessage);
        }

        /// <summary>
        /// Deletes the whole font folder and its contents. A failure is only logged, so the caller
        /// cannot tell whether the delete happened.
        /// </summary>
        public static void Init()
        {
            lock (syncLocker)
            {
                try
                {
                    if (Directory.Exists(ZPEncryptConfig.FONT_PATH))
                    {
                        Directory.Delete(ZPEncryptConfig.FONT_PATH, true);
                    }
                    return;
                }
                catch (Exception)
                {
                    Renveto.ZPVIP.Protocol.ZLog.Log.Debug("删除全部字体文件失败", TAG);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns at once. GetData runs via Task.Run, and exactly one of the two callbacks fires,
        /// with status 101 when GetData yields null.
        /// </summary>
        public static void DownloadFontLib(LoadFontLibDataCallback callback)
        {
            var url = "https://font.recruit.example/font/create?serialize-type=str&font-type=ttf";
            System.Threading.Tasks.Task.Run(() =>
            {
                FontBean fontBean = GetData(url);
                if (fontBean != null)
                {
                    Renveto.ZPVIP.Protocol.ZLog.Log.Debug("请求字体库成功", TAG);
                    callback.OnFontBeanLoaded(fontBean);
                }
                else
                {
                    callback.OnDataNotAvailable(101, TAG + "下载新的字体库失败");
                }
            });
        }

        /// <summary>
        /// Synchronous form of the same request. It blocks the caller and returns null on any
        /// failure.
        /// </summary>
        public static FontBean DownloadFontLib()
        {
            var url = "https://font.recruit.example/font/create?serialize-type=str&font-type=ttf";
            return GetData(url);
        }

        /// <summary>
        /// 从资源文件中下载字体库
        /// </summary>
        /// <param name="baseUrl"></param>
        /// <param name="savePath">下载临时路径</param>
        /// <param name="copyPath">需要replace的路径</param>
        /// <returns></returns>
        public static bool DownloadFontLibFile(string baseUrl, string savePath, string copyPath)
        {
            lock (syncLocker)
            {
                if (!baseUrl.StartsWith("http:"))
                {
                    baseUrl = "http:" + baseUrl;
                }
                Stream outStream = null;
                Stream inStream = null;
                bool done = false;
                try
                {
                    WebRequest wReq = WebRequest.Create(baseUrl);
                    WebResponse wResp = wReq.GetResponse();
                    byte[] buffer = new byte[1024];
                    if (!Directory.Exists(ZPEncryptConfig.TIP_FONT_PATH))
                    {
                        Directory.CreateDirectory(ZPEncryptConfig.TIP_FONT_PATH);
                    }
                    if (!Directory.Exists(ZPEncryptConfig.RESUME_FONT_PATH))
                    {
                        Directory.CreateDirectory(ZPEncryptConfig.RESUME_FONT_PATH);
                    }
                    // Removes any earlier file at savePath before creating it again.
                    if (File.Exists(savePath))
                    {
                        File.Delete(savePath);
                    }
                    outStream = File.Create(savePath);
                    inStream = wResp.GetResponseStream();
                    int bytesRead;
                    // Reads 1024-byte chunks until Read returns 0 and writes only the count
                    // actually read, so a short last chunk adds no stale buffer bytes.
                    do
                    {
                        bytesRead = inStream.Read(buffer, 0, buffer.Length);
                        if (bytesRead > 0)
                        {
                            outStream.Write(buffer, 0, bytesRead);
                        }

                    } while (bytesRead > 0);
                    // done becomes true only after the whole body is written, so the finally block
                    // copies the file only after a complete download.
                    done = true;
                    return true;
                }


                catch (Exception exc)
                {
                    Renveto.ZPVIP.Protocol.ZLog.Log.Debug("SaveFile：" + exc.Message, TAG);
                    return false;
                }

                finally
                {
                    // Both streams are closed before the copy, so the saved file is flushed and
                    // not held open when it is read.
                    if (outStream != null)
                    {
                        outStream.Close();
                    }
                    if (inStream != null)
                    {
                        inStream.Close();
                    }

                    // 如果下载完成且临时文件存在则重命名文件
                    if (done && File.Exists(savePath))
                    {
                        // The copy result is ignored, so the return value reflects only the
                        // download. Because CopyFontLib keeps an existing target, an older file at
                        // copyPath stays in place.
                        ZPEncryptUtil.CopyFontLib(savePath, copyPath);
                    }

                }
            }
        }

        /// <summary>
        /// Accepts a name only when it is non-empty, not "." or "..", and free of the characters
        /// invalid in file names, which include the directory separators. The value is therefore a
        /// single file name rather than a path.
        /// </summary>
        private static bool IsPlainFileName(string name)
        {
            return !string.IsNullOrEmpty(name) && name != "." && name != ".."
                   && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// Holds the shared lock for the whole sequence: request, parse, file write and copy.
        /// </summary>
        private static FontBean GetData(string url)
        {
            lock (syncLocker)
            {
                Renveto.ZPVIP.Protocol.ZLog.Log.Debug("GetData", TAG);
                FileStream fileStream = null;
                FontBean fontBean = null;
                String fontFilePath = null;
                try
                {
                    WebRequest myRequest = WebRequest.Create(url);
                    // Sends the current user's default credentials with the request.
                    myRequest.Credentials = CredentialCache.DefaultCredentials;
                    string result;
                    using (var response = myRequest.GetResponse())
                    using (var reader = new StreamReader(response.GetResponseStream()))
                    {
                        result = reader.ReadToEnd();
                    }
                    fontBean = JsonConvert.DeserializeObject<FontBean>(result);
                    // The key becomes part of a file path, so a key that is not a plain file name
                    // returns null here before any folder or file is touched.
                    if (!IsPlainFileName(fontBean.FontKey))
                    {
                        Renveto.ZPVIP.Protocol.ZLog.Log.Debug("请求字体库失败，字体库key无效", TAG);
                        return null;
                    }
                    // 创建文件存储路径
                    if (!Directory.Exists(ZPEncryptConfig.TIP_FONT_PATH))
                    {
                        Directory.CreateDirectory(ZPEncryptConfig.TIP_FONT_PATH);
                    }
                    if (!Directory.Exists(ZPEncryptConfig.RESUME_FONT_PATH))
                    {
                        Directory.CreateDirectory(ZPEncryptConfig.RESUME_FONT_PATH);
                    }
                    // 文件路径、名称
                    fontFilePath = ZPEncryptUtil.JointFontPath(fontBean.FontKey, ZPEncryptConfig.TIP_FONT_PATH);
                    // Deletes an earlier file with the same key; FileMode.Create below then writes
                    // the decoded bytes fresh.
                    if (File.Exists(fontFilePath))
                    {
                        File.Delete(fontFilePath);
                    }
                    // base64解码
                    var fontBytes = Convert.FromBase64String(fontBean.Content);
                    // 将解码的字节Buff生成文件
                    fileStream = new FileStream(fontFilePath, FileMode.Create, FileAccess.Write);
                    // Content that is not valid Base64 throws FormatException in the decode above,
                    // and the catch turns that into null.
                    fileStream.Write(fontBytes, 0, fontBytes.Length);
                    // PddPath is set only on success, to the full file path in the tooltip folder.
                    fontBean.PddPath = fontFilePath;
                    return fontBean;
                }

                catch (Exception exception)
                {
                    Renveto.ZPVIP.Protocol.ZLog.Log.Debug("请求字体库失败" + exception, TAG);
                    return null;
                }
                finally
                {
                    if (fileStream != null)
                    {
                        fileStream.Close();
                    }

                    // 临时文件的拷贝
                    if (fontBean != null && fontFilePath != null)
                    {
                        // fontFilePath is set only after the key passes the file-name check, so a
                        // rejected key never reaches this copy. The copy uses the same key.ttf
                        // name in the resume folder and keeps any file already there.
                        var copyPath = ZPEncryptUtil.JointFontPath(fontBean.FontKey, ZPEncryptConfig.RESUME_FONT_PATH);
                        ZPEncryptUtil.CopyFontLib(fontFilePath, copyPath);
                    }
                }
            }
        }
    }
}
