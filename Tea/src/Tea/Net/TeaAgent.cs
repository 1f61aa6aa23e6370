using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Internal;
using log4net;

namespace Tea.Net
{
    /// <summary>
    /// TEA agent，used to manage and send events.
    /// </summary>
    public static class TeaAgent
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(TeaAgent));

        /// <summary>
        /// Initialize TEA Agent.
        /// </summary>
        /// <param name="uid">Unique identification.</param>
        /// <param name="appVersion">App version.</param>
        /// <param name="configure">Configure header.</param>
        public static void Initialize(string uid, string appVersion, Action<ITeaHeaderBuilder> configure)
        {
            // The header is created with the local IPv4 address before the caller's configure
            // action runs, so configure can only add custom headers on top of it.
            var builder = TeaHeaderBuilder.Create(appVersion, GetIp());
            configure(builder);

            // The dispatcher must be initialized with the user ID and built header before Start
            // runs, since Start is called on the instance that Initialize sets up.
            EventDispatcher.Initialize(uid, builder.Build());
            EventDispatcher.Instance.Start();
        }

        /// <summary>
        /// Update user unique ID.
        /// </summary>
        /// <param name="userId">User unique ID.</param>
        public static void UpdateUserId(string userId)
        {
            EventDispatcher.SetUserId(userId);
        }

        private static string GetIp()
        {
            try
            {
                // Only the first InterNetwork (IPv4) address is used; a host with no IPv4 address
                // yields an empty string rather than null.
                return Dns.GetHostEntry(Environment.MachineName)
                            .AddressList.FirstOrDefault(IpAddress => IpAddress.AddressFamily == AddressFamily.InterNetwork)?.ToString() ??
                         string.Empty;
            }
            catch (Exception ex)
            {
                // Any lookup failure is logged and turned into an empty string so initialization
                // can still proceed.
                Log.Warn(StringTable.ReadString(266), ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Send an event.
        /// </summary>
        /// <param name="teaEvent">TEA event.</param>
        public static void SendEvent(ITeaEvent teaEvent)
        {
            EventDispatcher.Instance.Enqueue(teaEvent);
        }
    }
}
