/*
 * Names copy-hook file operations as sequential codes 1 to 4, not combinable bits.
 */
namespace Renlenia.NamespaceExt.CopyHook {
    public enum FileOperation {
        Move = 0x0001,
        Copy = 0x0002,
        Delete = 0x0003,
        Rename = 0x0004
    }
}
