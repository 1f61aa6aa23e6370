/*
 * Value type whose three properties map to the JSON fields userId, memberSince and cultureName
 * through Newtonsoft.Json attributes.
 */
using Newtonsoft.Json;

namespace Renlenia.Client.Wpf.BlinkingTrayIcon {
    public struct Context {
        [JsonProperty("userId")] public string UserId { get; set; }

        [JsonProperty("memberSince")] public long MemberSince { get; set; }

        [JsonProperty("cultureName")] public string CultureName { get; set; }
    }
}
