/*
 * Declares eight registry options that take the default values 0 through 7.
 */
using Renlenia.Common;

namespace App.Resources {
    internal enum RegistryOption {
        Option0,
        Option1,
        Option2,
        Option3,
        Option4,
        Option5,
        Option6,
        Option7
    }
}
