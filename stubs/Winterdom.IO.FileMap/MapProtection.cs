// Stand-in for Winterdom.IO.FileMap's MapProtection (a memory-mapped file library not served by
// any registry here): the page protections that the Rdiff code uses.
namespace Winterdom.IO.FileMap
{
    /// <summary>
    /// Protection of a file mapping.
    /// </summary>
    public enum MapProtection
    {
        PageReadOnly = 0x02,
        PageReadWrite = 0x04
    }
}
