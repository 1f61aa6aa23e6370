using Newtonsoft.Json;

namespace Tea.Net
{
    /// <summary>
    /// TEA user.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TeaUser
    {
        /// <summary>
        /// The constructor is internal, so only the library creates users; callers change the ID
        /// through TeaAgent.UpdateUserId.
        /// </summary>
        internal TeaUser(string uid)
        {
            UserUniqueId = uid;
        }

        /// <summary>
        /// User unique ID.
        /// </summary>
        [JsonProperty("user_unique_id", NullValueHandling = NullValueHandling.Ignore)]
        public string UserUniqueId { get; }

    }
}
