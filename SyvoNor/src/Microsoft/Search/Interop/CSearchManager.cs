using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Search.Interop
{
    /// <summary>
    /// The Windows Search manager (ISearchManager) that SearchIndexUtils creates from its CLSID;
    /// only the member it calls is declared, after a placeholder for each of the seven native
    /// methods before it.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("AB310581-AC80-11D1-8DF3-00C04FB6EF69")]
    public interface CSearchManager
    {
        void ReservedSlot1();
        void ReservedSlot2();
        void ReservedSlot3();
        void ReservedSlot4();
        void ReservedSlot5();
        void ReservedSlot6();
        void ReservedSlot7();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ISearchCatalogManager GetCatalog([In, MarshalAs(UnmanagedType.LPWStr)] string pszCatalog);
    }
}
