/*
 * Provides a device id that is created once, saved in a folder under the user's profile and reused
 * by later runs. The first read loads the file or creates it, caches the value, and copies the
 * file to an older location when that copy is missing. Later reads return the cached value without
 * touching the disk.
 */
using System;
using System.IO;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.ServerApi
{
    public class DeviceIdUtils
    {
        private string _deviceId;

        public static DeviceIdUtils Instance = new DeviceIdUtils();

        public string DeviceId
        {
            get
            {
                if (!string.IsNullOrEmpty(_deviceId))
                {
                    return _deviceId;
                }

                var homePath =
                   Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".zenlelia");

                if (!Directory.Exists(homePath))
                {
                    Directory.CreateDirectory(homePath);
                }

                var deviceIdPath = Path.Combine(homePath, "device.txt");

                if (File.Exists(deviceIdPath))
                {
                    // ReadAllText keeps the whole file content, so any stray whitespace becomes
                    // part of the id.
                    _deviceId = File.ReadAllText(deviceIdPath);
                }

                if (string.IsNullOrEmpty(_deviceId))
                {
                    var prefix = MD5Utils.GetMD5("zpvip").Substring(0, 5);
                    // Five hash characters followed by a 32-hex-digit GUID give a 37-character id.
                    _deviceId = prefix + Guid.NewGuid().ToString("N");
                    File.WriteAllText(deviceIdPath, _deviceId);
                }
                //兼容旧路径
                var oldDeviceIdPath = FolderHelper.AppDataLocal + "/Renveto/ZENLELIA/device.txt";
                if(!File.Exists(oldDeviceIdPath))
                {
                    File.Copy(deviceIdPath, oldDeviceIdPath, true);
                }
                return _deviceId;
            }
        }
    }
}
