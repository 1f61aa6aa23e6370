using System.Threading.Tasks;

namespace Renlenia.Client.Wpf.BlinkingTrayIcon.Models
{
    public interface IServerApi
    {
        /// <summary>
        /// The gift task's tray-icon status for the user, or null when it can't be had.
        /// </summary>
        Task<OverviewResponse> QueueTaskStatusAsync(string uid);
    }
}
