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
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddUserScopeRule([In, MarshalAs(UnmanagedType.LPWStr)] string pszUrl, [In] int fInclude, [In] int fOverrideChildren, [In] uint fFollowFlags);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SaveAll();
    }
}
