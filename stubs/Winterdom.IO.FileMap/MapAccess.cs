// Stand-in for Winterdom.IO.FileMap's MapAccess (a memory-mapped file library not served by any
// registry here): the view accesses that the Rdiff code uses.
namespace Winterdom.IO.FileMap
{
    /// <summary>
    /// Access of a mapped view. Write access also allows reading, as with a Win32 file view.
    /// </summary>
    public enum MapAccess
    {
        FileMapWrite = 0x02,
        FileMapRead = 0x04
    }
}
