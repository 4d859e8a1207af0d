using System;
using System.IO;

namespace Renveto.ZPVIP.Utils
{
    public static class FolderHelper
    {
        public static string AppDataLocal => Environment.GetEnvironmentVariable("LOCALAPPDATA")
            ?? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        public static string Downloads => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");

        /// <summary>
        /// A path for name in folder that no file holds yet: "a.txt", then "a(1).txt", ...
        /// </summary>
        public static string GetFileSavePath(string folder, string name)
        {
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, name);
            for (int i = 1; File.Exists(path); i++)
            {
                path = Path.Combine(folder, $"{Path.GetFileNameWithoutExtension(name)}({i}){Path.GetExtension(name)}");
            }
            return path;
        }
    }
}
