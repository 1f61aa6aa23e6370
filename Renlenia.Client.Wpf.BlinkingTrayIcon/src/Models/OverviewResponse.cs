using Newtonsoft.Json;

namespace Renlenia.Client.Wpf.BlinkingTrayIcon.Models
{
    /// <summary>
    /// The gift-task server's answer to the tray-icon status request.
    /// </summary>
    public class OverviewResponse
    {
        /// <summary>
        /// "not_ready", "ready" or another value.
        /// </summary>
        [JsonProperty("status")] public string Status { get; set; }
    }
}
