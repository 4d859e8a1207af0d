/*
 * Creates a new randomly named folder under the temp update area and returns its path. Any
 * creation error propagates to the caller.
 */
using System.IO;

namespace Renveto.ZPVIP.AutoUpdate
{
    internal class UpdateUtility
    {
        internal static string GetTempDirectory()
        {
            string dir = Path.Combine(Path.GetTempPath(), "vendor.zenlelia/" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
