/*
 * Records a file's size and base64 SHA-256 hash as known on the server, and round-trips them
 * through JSON with JsonUtils.
 */
using Newtonsoft.Json;
using SyvoNor.Utils;

namespace Renlenia.Common
{
    [JsonObject(MemberSerialization.OptIn)]
    public class LocalNSExAttribute
    {
        [JsonProperty]
        private long serverSize;

        [JsonProperty]
        private string serverSHA256HashBase64;

        /// <summary>
        /// Used when deserializing; fields missing from the JSON stay 0 and null.
        /// </summary>
        public LocalNSExAttribute()
        {
        }

        public LocalNSExAttribute(long serverSize, string serverSHA256HashBase64)
        {
            this.serverSize = serverSize;
            this.serverSHA256HashBase64 = serverSHA256HashBase64;
        }

        public long ServerSize => serverSize;

        public string ServerSHA256HashBase64 => serverSHA256HashBase64;

        public string ToJson()
        {
            return JsonUtils.SerializeObject(this);
        }

        /// <summary>
        /// Values come only from the JSON members serverSize and serverSHA256HashBase64, which are
        /// the private field names.
        /// </summary>
        public static LocalNSExAttribute FromJson(string js)
        {
            return JsonUtils.DeserializeObject<LocalNSExAttribute>(js);
        }

        public override string ToString()
        {
            return string.Concat(
                        "== LocalNSExAttribute(serverHash: ", serverSHA256HashBase64, ", serverSize:", serverSize.ToString(), ") ==");
        }
    }
}
