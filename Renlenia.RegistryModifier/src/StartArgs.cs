/*
 * Options filled from the command line by StartArgsParser. PlaceholderMap starts out empty.
 */
using System.Collections.Generic;

namespace Renlenia.RegistryModifier
{
    public class StartArgs
    {
        public string FilePath { get; set; }

        public bool Remove { get; set; }

        public IDictionary<string, string> PlaceholderMap { get; } = new Dictionary<string, string>();
    }
}
