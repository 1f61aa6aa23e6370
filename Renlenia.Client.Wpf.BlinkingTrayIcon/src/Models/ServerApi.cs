/*
 * Asks the gift task server for a user's queue task status and turns the JSON reply into an
 * OverviewResponse. Each request is signed: the current UTC Unix time, an echo value made once
 * when the type is first used, and the startup user id are hashed with HMAC-SHA1, and the URL-safe
 * Base64 digest goes out as the signature parameter beside echo and timestamp. Any exception is
 * logged as a warning and becomes null, so callers get a response or null. One HttpClient is held
 * per instance and released by Dispose.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using log4net;
using SyvoNor.Utils;

namespace Renlenia.Client.Wpf.BlinkingTrayIcon.Models
{
    public class ServerApi : IServerApi, IDisposable
    {
        private readonly HttpClient _httpClient = new HttpClient();

        public static readonly string ExceptionMessage = "Fail to get queue task status";

        /// <summary>
        /// Built once at type initialization, so the server address is read from StartupArgs only
        /// at that point.
        /// </summary>
        public static readonly string QueueTaskStatusUrlFormat = StartupArgs.GiftTaskServer + "/api/v1/trayicon/{0}";

        public static readonly string Echo = Guid.NewGuid().ToString();

        public static readonly string HMACSHA1Key = "RenleniaTrayIcon";

        private static readonly ILog Logger = LogManager.GetLogger(typeof(ServerApi));

        public async Task<OverviewResponse> QueueTaskStatusAsync(string uid)
        {
            try
            {
                long timestamp = DateTimeUtils.UtcTimeToUnixEpochSeconds(DateTime.UtcNow);
                string signature = GetSignature(timestamp);
                var result = await _httpClient.GetStringAsync(string.Format(QueueTaskStatusUrlFormat, uid)
                                                            + string.Format("?echo={0}&timestamp={1}&signature={2}", Echo,
                                                                            timestamp, signature));
                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("QueueTaskStatus result: " + result);
                }
                // An empty body is treated the same as a failed call and yields null.
                return string.IsNullOrEmpty(result) ? null : JsonUtils.DeserializeObject<OverviewResponse>(result);
            }
            catch (Exception e)
            {
                Logger.Warn(ExceptionMessage, e);
            }
            return null;
        }

        public static string GetSignature(long timestamp)
        {
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(HMACSHA1Key)))
            {
                // The signed text also includes the user id, which is not among the query
                // parameters.
                return StringUtils.BytesToURLSafeBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(string.Format("x-user={0}&echo={1}&timestamp={2}", StartupArgs.UserId, Echo, timestamp))));
            }
        }

        public void Dispose()
        {
            _httpClient?.Dispose();
        }
    }
}
