/*
 * Defines the JSON shape of an upload batch. Only the marked properties are written, under the
 * events, user and header keys, and each is left out when null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tea.Net
{
    [JsonObject(MemberSerialization.OptIn)]
    internal class TeaMessage : ITeaMessage
    {
        [JsonProperty("events", NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<ITeaEvent> Events { get; set; }

        [JsonProperty("user", NullValueHandling = NullValueHandling.Ignore)]
        public TeaUser User { get; set; }
        
        [JsonProperty("header", NullValueHandling = NullValueHandling.Ignore)]
        public ITeaHeader Headers { get; set; }
    }
}
