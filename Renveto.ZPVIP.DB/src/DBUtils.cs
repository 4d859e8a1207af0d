/*
 * Holds the shared database state: the folder under local app data, the single-slot semaphore
 * every proxy waits on, and the paths the proxies connect to. The Init*DB methods create the
 * semaphore, make the folder and the SQLite file if they are missing, and then publish the path.
 * They must therefore run before a proxy for that database is built.
 */
using System;
using System.Threading;
using System.Data.SQLite;
using System.IO;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.DB
{
    public class DBUtils
    {
        private static string dbFolder = null;
        private static readonly object initLock = new object();

        /// <summary>
        /// Made with a count of 0 and released once, leaving one free slot, so it acts as a mutex
        /// shared by all proxies.
        /// </summary>
        public static Semaphore SemaphoreInstance = null;

        /// <summary>
        /// Set only by InitPrivateDB after its file exists; DBPubPath is set the same way by
        /// InitPublicDB.
        /// </summary>
        public static string DBPath { get; set; }
        public static string DBPubPath { get; set; }

        public static void InitSemaphore()
        {
            // The null check is made under a lock, so racing first calls make one semaphore.
            lock (initLock)
            {
                if (SemaphoreInstance == null)
                {
                    SemaphoreInstance = new Semaphore(0, 1);
                    SemaphoreInstance.Release();
                }
            }
        }

        public static string DBFolder
        {
            get
            {
                // An empty value is treated like null, so the path is built and the folder created
                // on first use.
                if (dbFolder == null || dbFolder.Length <= 0)
                {
                    dbFolder = Path.Combine(FolderHelper.AppDataLocal, "Renveto", "ZENLELIA", "Datebase");
                    if (!Directory.Exists(dbFolder))
                    {
                        Directory.CreateDirectory(dbFolder);
                    }
                }
                return dbFolder;
            }
        }

        public static bool InitPublicDB(string dbName)
        {
            InitSemaphore();

            string strPublicDBFolder = Path.Combine(DBFolder, "Public");
            // CreateDirectory does nothing when the folder already exists, so a caller that loses
            // a race here still succeeds.
            if (!Directory.Exists(strPublicDBFolder))
            {
                Directory.CreateDirectory(strPublicDBFolder);
            }
            string strPublicDBPath = Path.Combine(strPublicDBFolder, dbName + ".db");
            // An existing file is kept as is, so stored data survives restarts. The check and the
            // creation are made under a lock, so a racing caller finds the file the first one made.
            lock (initLock)
            {
                if(!File.Exists(strPublicDBPath))
                {
                    try
                    {
                        SQLiteConnection.CreateFile(strPublicDBPath);

                    }catch(Exception exep)
                    {
                        Console.WriteLine(exep.Message);
                        // On failure the path property keeps its earlier value and the caller gets
                        // false.
                        return false;
                    }
                }
            }
            DBPubPath = strPublicDBPath;
            return true;
        }

        public static bool InitPrivateDB(string uid,string dbName)
        {
            InitSemaphore();
            // Each uid gets its own subfolder, so per-user files with the same dbName stay apart.
            string strPrivateDBFolder = Path.Combine(DBFolder, uid);
            if (!Directory.Exists(strPrivateDBFolder))
            {
                Directory.CreateDirectory(strPrivateDBFolder);
            }
            string strPrivateDBPath = Path.Combine(strPrivateDBFolder, dbName + ".db");
            lock (initLock)
            {
                if (!File.Exists(strPrivateDBPath))
                {
                    try
                    {
                        SQLiteConnection.CreateFile(strPrivateDBPath);

                    }
                    catch (Exception exep)
                    {
                        Console.WriteLine(exep.Message);
                        return false;
                    }
                }
            }
            DBPath = strPrivateDBPath;
            return true;
        }
    }
}
