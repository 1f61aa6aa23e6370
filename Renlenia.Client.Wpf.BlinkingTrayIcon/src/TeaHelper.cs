/*
 * Sends tray icon analytics events through TeaAgent. The static constructor runs once before the
 * first event, giving the agent a short version and an x-user header with the startup user id,
 * then registering that id.
 */
using Renlenia.Client.Wpf.BlinkingTrayIcon.Models;
using SyvoNor.Utils;
using System;
using System.Reflection;
using Tea.Net;

namespace Renlenia.Client.Wpf.BlinkingTrayIcon
{
    public static class TeaHelper
    {
        private const string LaunchTrayIconDisplayTasks = "pc_trayicon_display_tasks";
        private static readonly Version Version;

        static TeaHelper()
        {
            Version = Assembly.GetExecutingAssembly().GetName().Version;
            var version = Version.ToString(3);
            TeaAgent.Initialize(null, version, builder => builder.AddCustomHeader("x-user", StartupArgs.UserId));
            TeaAgent.UpdateUserId(StartupArgs.UserId);
        }

        public static void SendNoticeOpenActivityHomePage()
        {
            // Event is stamped with the current Unix time.
            var teaEventBuilder = TeaEventBuilder.Create(LaunchTrayIconDisplayTasks, DateTimeUtils.GetCurrentUnixTimeStamp());
            TeaAgent.SendEvent(teaEventBuilder.Build());
        }
    }
}
