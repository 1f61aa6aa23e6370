/*
 * A named registry value, whose data is kept as text until it is written.
 */
using System.Diagnostics;
using Microsoft.Win32;

namespace Renlenia.RegistryModifier
{
    [DebuggerDisplay("{Name} ({Type}: {Data})")]
    public class RegistryValueNode : RegistryNode
    {
        public RegistryValueKind Type { get; set; }

        public string Data { get; set; }
    }
}
