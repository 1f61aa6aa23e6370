/*
 * Describes the device and app header sent with each TEA message, plus a builder for it. Package
 * name, OS version, OS name, device model and traffic type are fixed or read from the environment
 * when the header is created. App version and client IP come from the builder. Custom headers
 * build up as a chain of delegates that Build replays, in call order, into a new JObject. That
 * object is assigned only when at least one custom header was added. Otherwise CustomHeaders stays
 * null, and the custom key is left out of the JSON because of NullValueHandling.Ignore.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Tea.Net
{
    /// <summary>
    /// TEA基类属性（TEA头）
    /// </summary>
    [JsonObject(memberSerialization: MemberSerialization.OptIn)]
    internal class TeaHeader : ITeaHeader
    {
        /// <summary>
        /// 客户端应用程序包名
        /// </summary>
        [JsonProperty(PropertyName = "app_package", NullValueHandling = NullValueHandling.Ignore)]
        public string AppPackage { get; } = "com.renlenia.downloader.windows";

        /// <summary>
        /// 应用程序版本
        /// </summary>
        [JsonProperty(PropertyName = "app_version", NullValueHandling = NullValueHandling.Ignore)]
        public string AppVersion { get; set; }

        /// <summary>
        /// 操作系统版本
        /// </summary>
        [JsonProperty(PropertyName = "os_version", NullValueHandling = NullValueHandling.Ignore)]
        public string OsVersion { get; } = Environment.OSVersion.VersionString;

        /// <summary>
        /// 操作系统名称
        /// </summary>
        [JsonProperty(PropertyName = "os_name", NullValueHandling = NullValueHandling.Ignore)]
        public string OsName => "win";

        /// <summary>
        /// 设备型号。定义成 OS
        /// </summary>
        [JsonProperty(PropertyName = "device_model", NullValueHandling = NullValueHandling.Ignore)]
        public string DeviceModel { get; }

        /// <summary>
        /// 流量类型。定义成 UNKNOWN
        /// </summary>
        [JsonProperty(PropertyName = "traffic_type", NullValueHandling = NullValueHandling.Ignore)]
        public string TrafficType { get; } = "UNKNOWN";

        /// <summary>
        /// 客户端公网 IP 地址。不知道啥用
        /// </summary>
        [JsonProperty(PropertyName = "client_ip", NullValueHandling = NullValueHandling.Ignore)]
        public string ClientIp { get; set; }

        /// <summary>
        /// 自定义基础属性
        /// </summary>
        [JsonProperty(PropertyName = "custom", NullValueHandling = NullValueHandling.Ignore)]
        public JObject CustomHeaders { get; set; }

        /// <summary>
        /// DeviceModel is read-only, so it can only be set here; it copies OsName, so device_model
        /// is always "win".
        /// </summary>
        public TeaHeader()
        {
            DeviceModel = OsName;
        }
    }

    /// <summary>
    /// Entry point for building headers; the app version and client IP given here are copied as
    /// they are, even when null.
    /// </summary>
    public static class TeaHeaderBuilder
    {
        /// <summary>
        /// 构造TeaHeader
        /// </summary>
        /// <param name="appVersion"></param>
        /// <param name="clientIp"></param>
        /// <returns></returns>
        public static ITeaHeaderBuilder Create(string appVersion, string clientIp)
        {
            return new HeaderBuilder(appVersion, clientIp);
        }

        /// <summary>
        /// Each Add call returns the same builder, so calls can be chained; Build may be called
        /// repeatedly and produces a new header every time.
        /// </summary>
        private class HeaderBuilder : ITeaHeaderBuilder
        {
            private readonly string _appVersion;

            private readonly string _clientIp;

            /// <summary>
            /// Holds the newest delegate in the chain; while it is null, Build leaves CustomHeaders
            /// unset.
            /// </summary>
            private Action<JObject> _headersAction;

            internal HeaderBuilder(string appVersion, string clientIp)
            {
                _appVersion = appVersion;
                _clientIp = clientIp;
            }

            public ITeaHeaderBuilder AddCustomHeader(string name, object value)
            {
                // The previous delegate runs first, so custom headers appear in the order they
                // were added.
                var previousWriter = _headersAction;
                _headersAction = jsonObject =>
                {
                    previousWriter?.Invoke(jsonObject);
                    // The value is converted when Build runs, not when it is added, and a repeated
                    // name makes JObject.Add throw during Build.
                    jsonObject.Add(name, JToken.FromObject(value));
                };

                return this;
            }

            /// <summary>
            /// Only the dictionary reference is captured, so entries added to or removed from it
            /// before Build show up in the header.
            /// </summary>
            public ITeaHeaderBuilder AddCustomHeaders(IDictionary<string, object> headers)
            {
                var previousWriter = _headersAction;
                _headersAction = jsonObject =>
                {
                    previousWriter?.Invoke(jsonObject);
                    foreach (var header in headers)
                    {
                        // A key already written by an earlier Add call makes JObject.Add throw
                        // during Build.
                        jsonObject.Add(header.Key, JToken.FromObject(header.Value));
                    }
                };

                return this;
            }

            public ITeaHeader Build()
            {
                // The property initializers and constructor set the fixed fields first, then these
                // two builder values are applied.
                var teaHeader = new TeaHeader
                {
                    AppVersion = _appVersion,
                    ClientIp = _clientIp
                };

                // 如果有自定义头，则将值个性化，否则不处理，等待客户端自己处理
                if (_headersAction != null)
                {
                    var jsonObject = new JObject();

                    _headersAction?.Invoke(jsonObject);

                    // Each Build gets its own JObject, so headers from the same builder do not
                    // share custom data.
                    teaHeader.CustomHeaders = jsonObject;
                }

                return teaHeader;
            }
        }
    }
}
