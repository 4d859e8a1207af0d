namespace Renveto.DataServices.Core.Interfaces
{
    /// <summary>
    /// the priority defination, from verbose to fatal
    /// </summary>
    public enum ZLogPriority { NONE = -1, VERBOSE = 0, DEBUG = 1, INFO = 2, WARNING = 3, ERROR = 4, FATAL = 5 };

    /// <summary>
    /// Values are explicit, so callers may depend on them; export types sit in the 200 range.
    /// </summary>
    public enum ZLogUploadType { UPLOAD = 100, UPLOAD_ALL = 110, EXPORT = 200, EXPORT_ALL = 210 }
}
