/*
 * Callback pair an uploader reports to: the file description on success, or the description plus
 * an error message on failure.
 */
using Renveto.DataServices.Core.Entity;

namespace Renveto.DataServices.Core.Interfaces
{
    public interface IUploadResult
    {
        void OnSucceed(LogFileDesc desc);

        void OnFailure(LogFileDesc desc, string errMsg);
    }
}
