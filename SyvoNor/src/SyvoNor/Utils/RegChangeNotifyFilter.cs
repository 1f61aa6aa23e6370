using System;

namespace SyvoNor.Utils
{
    /// <summary>
    /// The changes a RegistryMonitor reports (the REG_NOTIFY_CHANGE_* flags).
    /// </summary>
    [Flags]
    public enum RegChangeNotifyFilter
    {
        /// <summary>A subkey is added or deleted.</summary>
        Key = 1,
        /// <summary>An attribute of the key changes.</summary>
        Attribute = 2,
        /// <summary>A value of the key is added, deleted or changed.</summary>
        Value = 4,
        /// <summary>The key's security descriptor changes.</summary>
        Security = 8
    }
}
