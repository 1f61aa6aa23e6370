using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Search.Interop
{
    /// <summary>
    /// 管理 Windows 搜索索引范围的非托管 COM 接口
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("AB310581-AC80-11D1-8DF3-00C04FB6EF55")]
    public interface ISearchCrawlScopeManager
    {
        /// <summary>
        /// On an IUnknown interface, methods bind to slots by declaration order rather than by
        /// name, so the order here matters.
        /// </summary>
        // Placeholders for the native methods that come before AddUserScopeRule; not to be called.
        void ReservedSlot1();
        void ReservedSlot2();
        void ReservedSlot3();
        void ReservedSlot4();
        void ReservedSlot5();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddUserScopeRule([In, MarshalAs(UnmanagedType.LPWStr)] string pszUrl, [In] int fInclude, [In] int fOverrideChildren, [In] uint fFollowFlags);

        // Placeholders for the native methods between AddUserScopeRule and SaveAll; not to be called.
        void ReservedSlot6();
        void ReservedSlot7();
        void ReservedSlot8();
        void ReservedSlot9();
        void ReservedSlot10();
        void ReservedSlot11();
        void ReservedSlot12();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SaveAll();
    }
}
