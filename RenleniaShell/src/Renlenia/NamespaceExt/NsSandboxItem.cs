using System.IO;

namespace Renlenia.NamespaceExt
{
    /// <summary>
    /// A sync folder under the root, built from the SandboxInfo the desktop client sends. Its full
    /// path is the local folder, empty while the sync folder is not synced to this computer.
    /// </summary>
    public class NsSandboxItem : NsFolderItem
    {
        /// <summary>
        /// The tag NsRoot.DeserializeChild expects before a sync folder's fields.
        /// </summary>
        internal const byte SerializationTag = 3;

        public NsSandboxItem(long sandboxId, string name, bool isDefault, bool isPrivate, bool isOwner,
                             bool isSyncedToDisk, string localAbsPath) : base(name, localAbsPath)
        {
            SandboxId = sandboxId;
            Name = name;
            IsDefault = isDefault;
            IsPrivate = isPrivate;
            IsOwner = isOwner;
            IsSyncedToDisk = isSyncedToDisk;
        }

        public long SandboxId { get; }

        public bool IsDefault { get; }

        public bool IsPrivate { get; }

        public bool IsOwner { get; }

        public bool IsSyncedToDisk { get; }

        /// <summary>
        /// Written in the order NsRoot.DeserializeChild reads: tag, id, name, the four flags, local path.
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(SerializationTag);
            writer.Write(SandboxId);
            writer.Write(Name);
            writer.Write(IsDefault);
            writer.Write(IsPrivate);
            writer.Write(IsOwner);
            writer.Write(IsSyncedToDisk);
            writer.Write(FullPath);
        }
    }
}
