/*
 * A registry key in the parsed tree. It holds child keys and values and links back to its parent.
 */
using System.Collections.Generic;

namespace Renlenia.RegistryModifier
{
    public class RegistryKeyNode : RegistryNode
    {
        public RegistryKeyNode Parent { get; set; }

        /// <summary>
        /// Joins the names of the ancestors with backslashes, for example HKCU\Software\App.
        /// </summary>
        public override string ToString() => (Parent is null ? string.Empty : $@"{Parent}\") + Name;

        public ICollection<RegistryKeyNode> Children { get; } = new List<RegistryKeyNode>();

        public ICollection<RegistryValueNode> Values { get; } = new List<RegistryValueNode>();
    }
}
