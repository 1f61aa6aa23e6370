using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Search.Interop
{
    /// <summary>
    /// The Windows Search manager (ISearchManager) that SearchIndexUtils creates from its CLSID;
    /// only the member it calls is declared, after a gap for the seven methods before it.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("AB310581-AC80-11D1-8DF3-00C04FB6EF69")]
    public interface CSearchManager
    {
        void _VtblGap1_7();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ISearchCatalogManager GetCatalog([In, MarshalAs(UnmanagedType.LPWStr)] string pszCatalog);
    }
}
