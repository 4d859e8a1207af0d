/*
 * Per-worker settings; only the worker name is abstract, and the other getters are non-virtual and
 * return fixed values, such as compression on and login required for upload.
 */
using System;

namespace Renveto.DataServices.Core.Workers
{
    public abstract class ZLogBaseWorkerConfig
    {
        public abstract string GetWorkerName();

        public bool IsCloseZLog()
        {
            return false;
        }


        public string GetEncryptKey()
        {
            return null;
        }

        public bool IsUseCompress()
        {
            return true;
        }

        public bool UploadNeedLogin()
        {
            return true;
        }

        public string GetWorkRootDir()
        {
            return Environment.CurrentDirectory;
        }
    }
}
