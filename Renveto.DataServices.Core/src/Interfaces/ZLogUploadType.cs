/*
 * Lists upload and export kinds as fixed numeric codes.
 */
namespace Renveto.DataServices.Core.Interfaces
{
    /// <summary>
    /// Each ALL value is ten above its single counterpart.
    /// </summary>
    public enum ZLogUploadType { UPLOAD = 100, UPLOAD_ALL = 110, EXPORT = 200, EXPORT_ALL = 210 }
}
