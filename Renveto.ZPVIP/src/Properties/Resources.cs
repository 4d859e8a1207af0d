using System.IO;

namespace Renveto.ZPVIP.Properties
{
    /// <summary>
    /// 提示音，嵌入资源 Res/Sounds/*.wav
    /// </summary>
    internal static class Resources
    {
        internal static Stream NotifySound => GetSound("NotifySound");

        internal static Stream NotifyNewVisior => GetSound("NotifyNewVisior");

        internal static Stream NotifyMuitNewVisior => GetSound("NotifyMuitNewVisior");

        private static Stream GetSound(string name)
        {
            return typeof(Resources).Assembly.GetManifestResourceStream($"Renveto.ZPVIP.Res.Sounds.{name}.wav");
        }
    }
}
