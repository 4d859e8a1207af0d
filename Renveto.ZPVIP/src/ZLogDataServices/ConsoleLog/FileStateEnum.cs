namespace Renveto.ZPVIP.ZLogDataServices.ConsoleLog
{
    /// <summary>
    /// Upload state of a log file record (LogDBModel.state): 0 not uploaded, 1 uploading, 2 failed.
    /// </summary>
    public class FileStateEnum
    {
        public const int EFileUnUploading = 0;
    }
}
