/*
 * Uploads the described log files and reports the outcome through the supplied result callbacks.
 */
using Renveto.DataServices.Core.Entity;

namespace Renveto.DataServices.Core.Interfaces
{
    /// <summary>
    /// 上传者
    /// </summary>
    public interface IZLogUploader
    {
        void DoUpload(LogFileDesc desc, IUploadResult result);
    }
}
