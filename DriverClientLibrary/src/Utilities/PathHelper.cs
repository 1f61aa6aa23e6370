using System;
using System.Text;

namespace DriverClientLibrary.Utilities
{
    /// <summary>
    /// Converts between drive-letter paths (C:\dir) and the device paths the filter driver uses
    /// (\Device\HarddiskVolume2\dir). A path with no drive letter, or on a drive with no device
    /// name, stays as it is.
    /// </summary>
    public static class PathHelper
    {
        public static string ChangeDeviceNameToDriveLetter(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            foreach (string drive in Environment.GetLogicalDrives())
            {
                if (!IsDriveLetterPath(drive))
                {
                    continue;
                }

                // GetLogicalDrives yields names like "C:\"; QueryDosDevice takes "C:" without the
                // backslash.
                string letter = drive.Substring(0, 2);
                string device = QueryDeviceName(letter);
                // The match must end at the device name or a backslash, so \Device\HarddiskVolume1
                // does not claim \Device\HarddiskVolume10\x. Case is ignored.
                if (device != null && path.StartsWith(device, StringComparison.OrdinalIgnoreCase)
                    && (path.Length == device.Length || path[device.Length] == '\\'))
                {
                    return letter + path.Substring(device.Length);
                }
            }

            return path;
        }

        public static string ChangeDriveLetterToDeviceName(string path)
        {
            if (!IsDriveLetterPath(path))
            {
                return path;
            }

            string device = QueryDeviceName(path.Substring(0, 2));
            // Everything after "C:" is kept, so C:\dir becomes \Device\HarddiskVolume2\dir.
            return device == null ? path : device + path.Substring(2);
        }

        private static bool IsDriveLetterPath(string path)
        {
            return path != null && path.Length >= 2 && char.IsLetter(path[0]) && path[1] == ':';
        }

        private static string QueryDeviceName(string driveLetter)
        {
            var buffer = new StringBuilder(1024);
            // A zero result means no mapping for that drive, and callers then leave the path
            // unchanged.
            return NativeMethods.QueryDosDevice(driveLetter, buffer, buffer.Capacity) == 0 ? null : buffer.ToString();
        }
    }
}
