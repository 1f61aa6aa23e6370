using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Renlenia.Common
{
    /// <summary>
    /// What the client tells about one sync folder: the folder, its state, its owner flags and its
    /// permission, which older records hold as a number (Permission) and newer ones as Caps.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SandboxInfo
    {
        [JsonProperty("sandbox")]
        public NSSandbox Sandbox { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("syncState")]
        public SandboxSyncState SyncState { get; set; }

        [JsonProperty("isOwner")]
        public bool IsOwner { get; set; }

        [JsonProperty("isPrivate")]
        public bool IsPrivate { get; set; }

        [JsonProperty("isDefaultSyncFolder")]
        public bool IsDefaultSyncFolder { get; set; }

        [JsonProperty("caps")]
        public SandboxACL.Caps Caps { get; set; }

        [JsonProperty("permission")]
        [Obsolete]
        public int Permission { get; set; }

        [JsonProperty("pathPerms")]
        public List<CapsOnPathBean> PathPerms { get; set; }

        public long SandboxId => Sandbox.ID;

        public long SandboxMagic => Sandbox.Magic;

        [Obsolete]
        public void ConvertPermToCaps()
        {
            Caps = SandboxACL.ConvertPermToCaps(Permission);
        }

        public bool IsPathPermsNull()
        {
            return PathPerms == null;
        }
    }
}
