/*
 * Connects user mode to a file-system filter driver and relays events in both directions. Incoming
 * driver notifications arrive through NotificationsHandler, which reads the file path, converts it
 * from a device name to a drive-letter path and hands it to the event pipe client. Outgoing calls
 * connect on demand and then send a command; NotifyPathCapsUpdated first rewrites the driver's
 * path list in the registry. Static methods load the filter with retries and unload it, and a
 * lazily built Instance gives one shared client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using DriverClientLibrary;
using DriverClientLibrary.Utilities;
using log4net;
using Microsoft.Win32;
using Newtonsoft.Json;
using SyvoNor.Utils;
using DriverHost;
using System.Reflection;

namespace GarleRia
{
    public class FilterDriverClient : DriverClientBase
    {
        private const string FilterDriverName = "AccessValidator";
        private const string FilterDriverPortName = @"\AccessValidatorPort";
        /// <summary>
        /// 64 * 1024 = 65536 bytes, passed to the base constructor as the message buffer size.
        /// </summary>
        private const int FilterDriverMessageBufferSize = 64 * 1024;

        public FilterDriverClient() : base(FilterDriverName, FilterDriverPortName, 1, FilterDriverMessageBufferSize)
        {
        }

        #region Singleton

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Lazy&lt;T&gt; in its default mode builds the client once, on the first read of Instance,
        /// even when threads race.
        /// </summary>
        private static readonly Lazy<FilterDriverClient> lazyInstance = new Lazy<FilterDriverClient>(() => new  FilterDriverClient());

        public static FilterDriverClient Instance => lazyInstance.Value;

        #endregion

        /// <summary>
        /// Connects only if not already connected, so repeated calls reuse the connection. Any
        /// failure in connecting or sending becomes a false return, logged only when debug logging
        /// is on.
        /// </summary>
        public bool NotifyDesktopClientStarted()
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug("Notify desktop client started...");
            }

            try
            {
                if (State != ConnectionState.Connected)
                {
                    this.Connect();
                }

                // The payload is the four bytes that BitConverter produces for the int 100.
                ExecuteCommand(new DriverCommand(DriverCommandType.DesktopClientStarted,BitConverter.GetBytes(100)));
                return true;
            }
            catch (Exception e)
            {
                if (Log.IsDebugEnabled)
                {
                    Log.Debug("Failed to notify desktop client started:", e);
                }

                return false;
            } 
        }

        /// <summary>
        /// Same flow as the start notification, but failures are always logged as warnings.
        /// </summary>
        public bool NotifyDesktopClientTerminate()
        {
            Log.Info("Notify desktop client terminate...");

            try
            {
                if (State != ConnectionState.Connected)
                {
                    this.Connect();
                }

                ExecuteCommand(new DriverCommand(DriverCommandType.DesktopClientTerminated,BitConverter.GetBytes(101)));
                return true;
            }
            catch (Exception e)
            {
                Log.Warn("Failed to notify desktop client stopped:", e);
                return false;
            }
        }

        /// <summary>
        /// The path list is deserialized and written to the registry before the driver is told, and
        /// outside the try block, so malformed JSON throws to the caller before the registry or the
        /// driver is touched. Connect and send errors are only logged.
        /// </summary>
        public void NotifyPathCapsUpdated(string json)
        {
            Log.Info("Notify path cap list updated...");

            SetDriverPathRegistry("PathProtectList", DeserializePathList(json));

            try
            {
                if (State != ConnectionState.Connected)
                {
                    Connect();
                }

                this.ExecuteCommand(new DriverCommand(DriverCommandType.PathCapsUpdated, BitConverter.GetBytes(103)));
            }
            catch (Exception e)
            {
                Log.Warn("Failed to notify path cap updated:", e);
            }
        }

        /// <summary>
        /// This handler and the next two turn the driver's device-name path into a drive-letter
        /// path and forward it; the access-attempt handler starts the client executable instead of
        /// sending a pipe message.
        /// </summary>
        private void FileReadonlyNotificationHandler(FileReadonlyNotification notification)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug(EmbeddedStrings.GetString(1778) + notification.FilePath);
            }

            string driveLetterPath = PathHelper.ChangeDeviceNameToDriveLetter(notification.FilePath);
            DriverEventPipeClient.Instance.NotifyFileReadonly(driveLetterPath);
        }

        private void FileCannotBeDeletedNotificationHandler(FileCannotBeDeletedNotification notification)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug(EmbeddedStrings.GetString(1867) + notification.FilePath);
            }

            string driveLetterPath = PathHelper.ChangeDeviceNameToDriveLetter(notification.FilePath);
            DriverEventPipeClient.Instance.NotifyFileCannotBeDeleted(driveLetterPath);
        }

        public void FileAccessAttemptNotificationHandler(FileAccessAttemptNotification notification)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug("Received file access attempt notification, file path: " + notification.FilePath);
            }

            string driveLetterPath = PathHelper.ChangeDeviceNameToDriveLetter(notification.FilePath);
            DriverEventPipeClient.Instance.LaunchClientExecutable(driveLetterPath);
        }

        #region Helper functions

        /// <summary>
        /// The value goes under the driver service's Parameters key as a string array, which the
        /// registry API stores as a multi-string value. If the key is missing, nothing is written
        /// and nothing is logged; other errors are logged as warnings.
        /// </summary>
        private static void SetDriverPathRegistry(string name, List<string> paths)
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\AccessValidator\Parameters", true))
                {
                    key?.SetValue(name, paths.ToArray());
                }
            }
            catch (Exception e)
            {
                Log.Warn(EmbeddedStrings.GetString(2162) + name + EmbeddedStrings.GetString(2197), e);
            }
        }

        private static List<string> DeserializePathList(string json)
        {
            var pathList = JsonConvert.DeserializeObject<List<string>>(json);
            // filter empty path
            var driverPathList = new List<string>();
            // For example, ["C:\a", "", "D:\long\path"] drops the empty entry, converts both drive
            // letters to device names and returns the longer converted path first. Entries of
            // equal length keep their input order because OrderByDescending is stable.
            driverPathList.AddRange(pathList.Where(path => !string.IsNullOrEmpty(path))
                .Select(PathHelper.ChangeDriveLetterToDeviceName));
            // order the path list by path length long to short
            return driverPathList.OrderByDescending(pathStr => pathStr.Length).ToList();
        }

        #endregion

        #region DriverClientBase Abstract method implementation

        /// <summary>
        /// For every supported type, Data is read as a null-terminated UTF-16 string. Each
        /// supported case returns null after handling, while a null notification or an unknown type
        /// throws.
        /// </summary>
        protected override object NotificationsHandler(IDriverNotification driverNotification)
        {
            if (driverNotification == null)
            {
                throw new ArgumentNullException(nameof(driverNotification));
            }

            switch ((UsermodeNotificationTypes)driverNotification.Type)
            {
                case UsermodeNotificationTypes.FileReadonly:
                {
                    var notification = new FileReadonlyNotification
                    {
                        FilePath = Marshal.PtrToStringUni(driverNotification.Data)
                    };
                    FileReadonlyNotificationHandler(notification);
                    return null;
                }
                case UsermodeNotificationTypes.FileCannotBeDeleted:
                {
                    var notification = new FileCannotBeDeletedNotification
                    {
                        FilePath = Marshal.PtrToStringUni(driverNotification.Data)
                    };
                    FileCannotBeDeletedNotificationHandler(notification);
                    return null;
                }
                case UsermodeNotificationTypes.FileAccessAttempt:
                {
                    var notification = new FileAccessAttemptNotification
                    {
                        FilePath = Marshal.PtrToStringUni(driverNotification.Data)
                    };
                    FileAccessAttemptNotificationHandler(notification);
                    return null;
                }
                default:
                    throw new InvalidOperationException(
                        $"Notifications of type {driverNotification.Type} are not supported");
            }
        }
        #endregion

        #region Load and Unload Filter Driver

        /// <summary>
        /// Loading goes through RetryHelper with a count of 3 and a three-second delay. An
        /// exception that escapes the retries is logged and turned into false, so callers can
        /// continue without the driver.
        /// </summary>
        public static bool TryLoadFilterDriver()
        {
            try
            {
                Log.Info("Try to load filter driver...");
                return RetryHelper.RetryWithDelay(() =>
                {
                    FltmcManager.Instance.LoadFilter(FilterDriverName);
                    return true;
                }, 3, TimeSpan.FromSeconds(3));
            }
            catch (Exception e)
            {
                Log.Error("Failed to start filter driver service: ", e);
                return false;
            }
        }

        /// <summary>
        /// Unlike loading, errors from unloading are not caught here and reach the caller.
        /// </summary>
        public static void UnloadFilterDriver()
        {
            Log.Info("Try to unload filter driver...");
            FltmcManager.Instance.UnloadFilter(FilterDriverName);
        }

        #endregion
    }
}
