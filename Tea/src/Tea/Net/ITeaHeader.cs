using Newtonsoft.Json.Linq;

namespace Tea.Net
{
    /// <summary>
    /// TEA HEADER.
    /// </summary>
    public interface ITeaHeader
    {
        /// <summary>
        /// App package.
        /// </summary>
        string AppPackage { get; }

        /// <summary>
        /// App version.
        /// </summary>
        string AppVersion { get; }

        /// <summary>
        /// Client OS name.
        /// </summary>
        string OsName { get; }

        /// <summary>
        /// Client OS version.
        /// </summary>
        string OsVersion { get; }

        /// <summary>
        /// Client device model.
        /// </summary>
        string DeviceModel { get; }

        /// <summary>
        /// Client traffic type.
        /// </summary>
        string TrafficType { get; }

        /// <summary>
        /// Client IP.
        /// </summary>
        string ClientIp { get; }
        
        /// <summary>
        /// Custom headers
        /// </summary>
        JObject CustomHeaders { get; }
    }
}
