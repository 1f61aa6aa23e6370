using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Search.Interop
{
    /// <summary>
    /// A Windows Search catalog; only the member SearchIndexUtils calls is declared, after a
    /// placeholder for each of the 25 native methods before it.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("AB310581-AC80-11D1-8DF3-00C04FB6EF50")]
    public interface ISearchCatalogManager
    {
        /// <summary>
        /// COM calls interface methods by slot position. Removing or reordering any placeholder
        /// would shift GetCrawlScopeManager onto a different native method.
        /// </summary>
        void ReservedSlot1();
        void ReservedSlot2();
        void ReservedSlot3();
        void ReservedSlot4();
        void ReservedSlot5();
        void ReservedSlot6();
        void ReservedSlot7();
        void ReservedSlot8();
        void ReservedSlot9();
        void ReservedSlot10();
        void ReservedSlot11();
        void ReservedSlot12();
        void ReservedSlot13();
        void ReservedSlot14();
        void ReservedSlot15();
        void ReservedSlot16();
        void ReservedSlot17();
        void ReservedSlot18();
        void ReservedSlot19();
        void ReservedSlot20();
        void ReservedSlot21();
        void ReservedSlot22();
        void ReservedSlot23();
        void ReservedSlot24();
        void ReservedSlot25();

        /// <summary>
        /// This must stay the 26th declared member. The result is marshalled as a COM interface
        /// pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ISearchCrawlScopeManager GetCrawlScopeManager();
    }
}
