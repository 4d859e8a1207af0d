/*
 * Describes a log file or set of files handed to an uploader and passed back through the upload
 * result callbacks; End defaults to -1 and IsTraceUploadAll defaults to false.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;

namespace Renveto.DataServices.Core.Entity
{
    public class LogFileDesc
    {
        public string FilePath { get; set; }

        public long Start { get; set; }

        public long End { get; set; } = -1;

        public string NamePrefix { get; set; }
     
        public string Uid { get; set; }


        public string FileName { get; set; }

        public long FileSize { get; set; }


        public List<string> FilePathList { get; set; }


        public bool IsTraceUploadAll { get; set; } = false;

    }
}
